using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Ais7Object3dView;
using Ais7Object3dView.ClientModules;
using Ais7Object3dView.IssoObjects;
using AisIssoEnum;
using AisModuleCore;
using Tao.OpenGl;
using Xunit;

namespace AisTests
{
  public class Object3dViewTests
  {
    [Fact]
    public void PlanViewFitsSpanAndDrawsBarrierStripes()
    {
      // перила 10 м задают габарит, ограждение Б10 слева рисуется полосами по 1.5 высоты
      var panel = new ais72DViewPanel { Size = new Size(200, 100) };
      panel.SetObject(new ais7IssoObject3D_HandRail { Height = 1, Length = 10 });
      panel.AddObject(ais7IssoObject3D_OB.create(ais7EnumS_TYPOG.Б10, true, 0.5, 0.8, 10, 0));
      var bmp = new Bitmap(200, 100);
      panel.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 100));

      Assert.Equal(10, panel.LastDrawSettings.k, 6);
      Assert.Equal(100, panel.LastDrawLocation.Y, 6);
      Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(102, 6).ToArgb());
      Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(102, 18).ToArgb());
      Assert.Equal(panel.BackColor.ToArgb(), bmp.GetPixel(150, 50).ToArgb());
    }

    [Fact]
    public void SpanViewRendersWithOpenGlAndCameraFitsIt()
    {
      Assert.Equal(aisModuleInitResult.Success, new ais7Client3dObjects().Init());
      var camera = new ais7RotatingCamera();
      var form = new Form { Size = new Size(400, 300) };
      var panel = new ais7OpenGlPanel(camera) { Dock = DockStyle.Fill };
      form.Controls.Add(panel);
      panel.SetObject(new ais7IssoObject3D_HandRail { Height = 1, Length = 10 });
      panel.AddObject(ais7IssoObject3D_OB.create(ais7EnumS_TYPOG.Б10, true, 0.5, 0.8, 10, 0));
      ais7OpenGlViewSettings painted = null;
      panel.OnPaintObject += (s, e) => painted = e.settings;
      try
      {
        form.Show();
        for (int i = 0; i < 250 && painted == null; i++) { Application.DoEvents(); Thread.Sleep(20); }
        // кадр дорисован до конца (ошибки рисования панель глотает) и камера нацелена в центр габарита
        Assert.NotNull(painted);
        Assert.Equal(panel.ClientSize, painted.ClientSize);
        Assert.Equal(10, painted.ObjectSize.maxY, 6);
        Assert.Equal(5, camera.center.Y, 6);
      }
      finally { form.Dispose(); }
    }

    [DllImport("libGL.so.1")] static extern void glReadPixels(int x, int y, int width, int height, int format, int type, byte[] data);
    [DllImport("libGL.so.1")] static extern void glFinish();

    [Fact]
    public void BarrierLayerHiddenInSettingsIsNotDrawn()
    {
      // ограждения _35ОП и _50ОП, снятые в «Видимость слоев», не рисуются: точка над их осью x = 0.2 остается белой
      Assert.Equal(aisModuleInitResult.Success, new ais7Client3dObjects().Init());
      var form = new Form { Size = new Size(200, 200) };
      var panel = new ais7OpenGlPanel(new ais7RotatingCamera()) { Dock = DockStyle.Fill };
      form.Controls.Add(panel);
      try
      {
        form.Show();
        Application.DoEvents();
        var layers = (Dictionary<Type, bool>)typeof(ais7OpenGlPanel).GetField("LayerVisibility", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
        foreach (var type in new[] { ais7EnumS_TYPOG._35ОП, ais7EnumS_TYPOG._50ОП })
        {
          var barrier = ais7IssoObject3D_OB.create(type, true, 0.4, 0.5, 1.5, 0);
          Func<byte> centre = () =>
          {
            panel.MakeCurrent();
            Gl.glViewport(0, 0, 100, 100);
            foreach (int m in new[] { Gl.GL_PROJECTION, Gl.GL_MODELVIEW }) { Gl.glMatrixMode(m); Gl.glLoadIdentity(); }
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            barrier.Draw3D(new TallaRel.aisVector3D(), panel.Settings);
            glFinish();
            var rgba = new byte[4];
            glReadPixels(60, 60, 1, 1, 0x1908 /* GL_RGBA */, Gl.GL_UNSIGNED_BYTE, rgba);
            return rgba[0];
          };
          layers[barrier.GetType()] = true;
          Assert.True(centre() < 200); // видимое: серый поручень (цепь)
          layers[barrier.GetType()] = false;
          Assert.Equal(255, centre());
        }
      }
      finally { form.Dispose(); }
    }
  }
}
