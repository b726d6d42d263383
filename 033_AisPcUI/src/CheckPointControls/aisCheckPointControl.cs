/*
 * Turns a check point into its user interface. The constructor stores the source and builds IPs
 * from its CIsso and Nps. ExtendedControl stores the 3D and 2D panels and returns an empty tab
 * control. FillExtendedGrid rebuilds a vertical grid from the source's ExtendedPropList and writes
 * every edit back into the source by reflection, raising OnDataChanged. DrawSurface uses the
 * panels stored by ExtendedControl and skips any that are still null, while DrawMarker3D moves one
 * shared red marker in whichever panel it is given.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraTab;
using TallaRel;
using TorvoTra.CheckPoint;
using Ais7Object3dView;
using AisSysUtils;
using AisPcUI.PSModels;
using Ais7UI.ClientInterface;
using TorvoTra.SfData;
using AisPcUI.Sf3DControls;
using Ais7Object3dView.Other3DObjects;

namespace AisPcUI.CheckPointControls
{
  /// <summary>
  /// Расширение CheckPoint, отвечающее за отображение этого объекта
  /// </summary>
  public abstract partial class aisCheckPointControl
  {
    /// <summary>
    /// Опора источник
    /// </summary>
    internal ais7CheckPoint source;
    /// <summary>
    /// Модель настроек
    /// </summary>
    protected ais7IssoObject3D_I_PS IPs;
    /// <summary>
    /// Панель, отображающая модель
    /// </summary>
    protected ais7OpenGlPanel glPanel;
    /// <summary>
    /// Панель механизмов, отображающая модель
    /// </summary>
    internal ais72DViewPanel gl2Dpanel;
    /// <summary>
    /// Тип, с которым связан объект
    /// </summary>
    public Type SourceType => (source.GetType());

    /// <summary>
    /// One marker instance is kept for the control's lifetime. DrawSurface removes it and adds it
    /// back around each new surface, and DrawMarker3D only moves it or changes its visibility.
    /// </summary>
    protected ais7Object3Dmarker surfaceMarker = new ais7Object3Dmarker
    {
      MarkerColor = System.Drawing.Color.Red,
      Name = null
    };

    /// <summary>
    /// Паблик-конструктор класса
    /// </summary>
    /// <param name="source">Источник</param>
    public aisCheckPointControl(ais7CheckPoint source)
    {
      this.source = source;
      // IPs is built once here, and DrawMarker3D later passes it to ais7DrawableSurface.getDy to
      // get the marker's vertical offset.
      IPs = new ais7IssoObject3D_I_PS(source.CIsso, source.Nps);
    }

    /// <summary>
    /// Метод, вызываемый после создания всех окон, исполняемый однократно после загрузки 
    /// </summary>
    public virtual void PrepareViewControls()
    {
    }

    /// <summary>
    /// Событие, вызываемое при двойном нажатии на элементе карты настроек
    /// </summary>
    public event EventHandler ExtendedControlDblClick;

    /// <summary>
    /// Метод, вызывающий событие двойного нажатия на карте настроек
    /// </summary>
    /// <param name="sender">Объект, инициирующий событие</param>
    protected void DoExtendedControlDblClick(object sender)
    {
      ExtendedControlDblClick?.Invoke(sender, new EventArgs());
    }

    /// <summary>
    /// Метод, задающий элемент расширения интерфейса данного объекта в виде вкладок
    /// </summary>
    /// <param name="glPanel">Панель 3D</param>
    /// <param name="gl2Dpanel">Панель механизмов</param>
    /// <param name="graphPanel">Панель графов</param>
    public virtual XtraTabControl ExtendedControl(
      ais7OpenGlPanel glPanel,
      ais72DViewPanel gl2Dpanel,
      ais72DViewPanel graphPanel)
    {
      // The panels are kept for DrawSurface, which does nothing on a panel left null here.
      this.gl2Dpanel = gl2Dpanel;
      this.glPanel = glPanel;
      // The base control is docked to fill, has its tab headers on the right and has no pages of
      // its own.
      var tabControl = new XtraTabControl
      {
        Dock = DockStyle.Fill,
        HeaderLocation = TabHeaderLocation.Right,
        Width = 400,
      };
      return tabControl;
    }

    /// <summary>
    /// Метод, принудительно перерисовывающий карту настроек при изменении её значения
    /// </summary>
    /// <param name="sender">Источник изменения</param>
    /// <param name="e">Параметры события</param>
    public virtual void ExGridValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
    {
      (sender as VGridControl).Invalidate();
    }

    /// <summary>
    /// Нажатие кнопки редактора строки карты настроек: значение для строки или null
    /// </summary>
    protected virtual object ExEditorButtonClick(string propName, ButtonPredefines kind)
    {
      return null;
    }

    /// <summary>
    /// Метод, обновляющий значения свойств карты по настройкам на ней
    /// </summary>
    public virtual void UpdateValuesInGrid()
    {
    }

    /// <summary>
    /// Метод, задающий карту настроек
    /// </summary>
    /// <param name="grid">Старая версия карты настроек</param>
    public virtual void FillExtendedGrid(VGridControl grid)
    {
      // The grid is rebuilt from scratch, so calling this again re-reads every value from the
      // source instead of merging with old rows.
      grid.Rows.Clear();
      grid.RowHeaderWidth = 300;
      // Rows are added in SortByOrderID order, and each one goes under the category row named by
      // its Category(), so categories appear in the order their first property is met.
      var pis = source.ExtendedPropList.SortByOrderID();
      foreach (var pi in pis)
      {
        // Null entries and properties whose IsVisible() is false get no row.
        if (pi == null || !pi.IsVisible())
        {
          continue;
        }

        var er = new EditorRow
        {
          Properties =
            {
              Caption = pi.Description(),
              FieldName = pi.Name
            },
          Tag = pi,
        };
        // Only properties with an editor type get an editable RowEdit; any other row just shows
        // the value read below.
        var editorType = pi.EditorType();
        if (editorType != null)
        {
          // With no EditorParams, the source's EnumList is tried. If the list is still null and
          // the property is an enum, all enum values are used, even when EditorParams exist.
          // Example: an enum property with EditorParams still gets Enum.GetValues passed as the
          // single constructor argument.
          var enumList = pi.EditorParams() == null ? source.EnumList(pi) : null;
          enumList = enumList == null && pi.PropertyType.IsEnum
            ? Enum.GetValues(pi.PropertyType)
            : enumList;
          // If EditorParams is not an object[], the "as" yields null and Activator uses the
          // parameterless constructor.
          er.Properties.RowEdit = (RepositoryItem)Activator.
            CreateInstance(editorType,
              enumList != null ? new object[] { enumList } : pi.EditorParams() as object[]);
          er.Properties.RowEdit.ReadOnly = !pi.CanWrite;
          // Each edit is written straight back to the source. For intEditor a spin value is
          // converted to Int32, otherwise to Double, and a non-spin editor passes EditValue
          // unchanged. Example: a spin value of 2.6 in an intEditor row is stored as 3, because
          // Convert.ToInt32 rounds.
          er.Properties.RowEdit.EditValueChanged += (sender, e) =>
          {
            if (editorType == typeof(intEditor))
              pi.SetValue(source, sender is SpinEdit
                ? (Convert.ToInt32((sender as
                  BaseEdit).EditValue))
                : (sender as BaseEdit).EditValue, null);
            else
              pi.SetValue(source, sender is SpinEdit
                ? (Convert.ToDouble((sender as
                  BaseEdit).EditValue))
                : (sender as BaseEdit).EditValue, null);
            FireOnDataChanged();
          };
          // Spin bounds come from MinValue()/MaxValue(), and NaN means unbounded, so it maps to
          // the decimal extremes.
          if (er.Properties.RowEdit is RepositoryItemSpinEdit)
          {
            var minVal = pi.MinValue();
            var maxVal = pi.MaxValue();
            (er.Properties.RowEdit as RepositoryItemSpinEdit).MinValue =
              double.IsNaN(minVal) ? decimal.MinValue : (decimal)minVal;
            (er.Properties.RowEdit as RepositoryItemSpinEdit).MaxValue =
              double.IsNaN(maxVal) ? decimal.MaxValue : (decimal)maxVal;
            (er.Properties.RowEdit as RepositoryItemSpinEdit).ParseEditValue += (sender, e) =>
            {
              // Typed values are clamped before they are stored. With bounds 0 and 10, a typed 12
              // becomes 10 and is written to the source. This handler writes the property and
              // raises OnDataChanged on its own, apart from the EditValueChanged handler above.
              if (Convert.ToDouble(e.Value) <
                  (double)(er.Properties.RowEdit as RepositoryItemSpinEdit).MinValue)
              {
                e.Value = (er.Properties.RowEdit as RepositoryItemSpinEdit).MinValue;
              }

              if (Convert.ToDouble(e.Value) >
                  (double)(er.Properties.RowEdit as RepositoryItemSpinEdit).MaxValue)
              {
                e.Value = (er.Properties.RowEdit as RepositoryItemSpinEdit).MaxValue;
              }

              if (editorType == typeof(intEditor))
                pi.SetValue(source, (Convert.ToInt32(e.Value)), null);
              else
                pi.SetValue(source, (Convert.ToDouble(e.Value)), null);
              FireOnDataChanged();
            };
          }

          if (er.Properties.RowEdit is RepositoryItemButtonEdit)
          {
            (er.Properties.RowEdit as RepositoryItemButtonEdit).ButtonClick += (sender, e) =>
              {
                // Button clicks are handed to ExEditorButtonClick with the property name and
                // button kind. A non-null result is put into the spin editor's Value.
                var result = ExEditorButtonClick(pi.Name, e.Button.Kind);
                if (sender is SpinEdit && result != null)
                {
                  (sender as SpinEdit).Value = Convert.ToDecimal(result);
                }
              }
              ;
          }
        }

        // The row shows a snapshot read at fill time, and nothing in this method re-reads it
        // later.
        er.Properties.Value = pi.GetValue(source, null);
        er.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
        er.Appearance.Options.UseTextOptions = true;
        var roAttrs = pi.GetCustomAttributes(typeof(ReadOnlyAttribute), false) as ReadOnlyAttribute[];
        // A row is enabled only when the property has a setter and its first ReadOnlyAttribute, if
        // present, is not set to true.
        er.Enabled = pi.CanWrite && (roAttrs.Length == 0 || !roAttrs[0].IsReadOnly);
        // LocateRow finds or creates the category, so properties that share a category collect
        // under one row.
        var crw = LocateRow(grid, pi.Category());
        crw.ChildRows.Add(er);
      }
    }

    /// <summary>
    /// Метод, отображающий маркер на поверхности
    /// </summary>
    protected void DrawMarker3D(bool visible)
    {
      surfaceMarker.Visible = visible;
    }

    /// <summary>
    /// Метод, отображающий маркер на поверхности
    /// </summary>
    protected void DrawMarker3D(ais7OpenGlPanel panel, aisVector3D point, double kZ)
    {
      surfaceMarker.Visible = true;
      // The vertical offset comes from getDy only when IPs exists and CSurface is an ais7Surface;
      // otherwise it is 0. Example: point (12, 1, 3) with LeftObLocation 10, an offset of 0.5 and
      // kZ 2 puts the marker at (2, 1.5, 6).
      double Ydzm = IPs != null && source.CSurface != null && (source.CSurface is ais7Surface) ? ais7DrawableSurface.getDy(source.CSurface as ais7Surface, IPs) : 0.0;
      surfaceMarker.X = point.X - source.LeftObLocation;
      surfaceMarker.Y = point.Y + Ydzm;
      surfaceMarker.Z = point.Z * kZ;
      panel.Invalidate();
    }

    /// <summary>
    /// Событие, вызываемое при изменении данных в карте настроек
    /// </summary>
    public event EventHandler OnDataChanged;

    /// <summary>
    /// Метод, вызывающий событие изменения данных в карте настроек
    /// </summary>
    protected void FireOnDataChanged()
    {
      OnDataChanged?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Метод, осуществляющий переход в указанный раздел карты настроек
    /// </summary>
    /// <param name="grid">Карта настроек</param>
    /// <param name="name">Имя раздела</param>
    protected CategoryRow LocateRow(VGridControl grid, string name)
    {
      // The search is linear, by caption, over top-level rows. The foreach cast requires every
      // top-level row to be a CategoryRow, which holds when rows are added only through LocateRow.
      foreach (CategoryRow row in grid.Rows)
      {
        if (row.Properties.Caption == name)
        {
          return row;
        }
      }

      // A missing category is appended at the end, so category order follows first use.
      var result = new CategoryRow(name);
      grid.Rows.Add(result);
      return result;
    }

    /// <summary>
    /// Отрисовка поверхности КТ
    /// </summary>
    public void DrawSurface()
    {
      ais7SourceData ssd = null;
      // When CurrentSurface has no entry in SfData, nothing is redrawn, but the 2D view is still
      // refitted below.
      if (source.SfData.TryGetValue(source.CurrentSurface, out ssd))
      {
        if (glPanel != null)
        {
          // The marker and the old surface objects are removed before the new surface is added,
          // and then the same marker is added back.
          glPanel.RemoveObject(surfaceMarker);
          glPanel.RemoveObject(typeof(ais7DrawableSurface));
    
          // An entry that is not an ais7Surface adds no surface, leaving the panel without one
          // after the removal above.
          if (source.SfData[source.CurrentSurface] is ais7Surface)
            glPanel.AddObject(new ais7DrawableSurface((source.SfData[source.CurrentSurface]
              as ais7Surface)));
    
          glPanel.AddObject(surfaceMarker);
        }
        
        if (gl2Dpanel != null)
        {
          // The 2D panel gets its own ais7DrawableSurface instance, and no marker is added to it.
          gl2Dpanel.RemoveObject(typeof(ais7DrawableSurface));

          if (source.SfData[source.CurrentSurface] is ais7Surface)
            gl2Dpanel.AddObject(new ais7DrawableSurface((source.SfData[source.CurrentSurface]
              as ais7Surface)));
        }
      }

      if (gl2Dpanel != null)
      {
        gl2Dpanel.FitToScreen();
      }
    }
  }
}
