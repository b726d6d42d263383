/*
 * Draws one precast beam as a solid. The beam's cross-section profile is extruded along the Y axis
 * for the span length. The front and back faces are filled from the beam's drawProfile polygons,
 * and the sides are quads between neighbouring outline points, each edged in black. Draw3D is the
 * only method that emits geometry, and the caller places the beam by passing its start point,
 * which is added to every vertex. GetObjectSize reports the profile's footprint for the
 * container's layout, and the 2D methods draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tao.OpenGl;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using Ais7Object3dView;
using TallaRel;
using System.Drawing;
using System.Windows.Forms;

namespace AisPcUI.PSModels
{
	/// <summary>
	/// Keeps the beam type, the extrusion length and the texture mirroring flag given to the
	/// constructor; it owns no GL resources, so the allocate and release methods are empty.
	/// </summary>
	class ais7IssoObject3D_Beam : Iais7OpenGlObject
	{
		ais7GbBeam beam;
		/// <summary>
		/// Extrusion length along Y; the front face lies at location.Y and the back face at
		/// location.Y + Lp.
		/// </summary>
		double Lp;
		/// <summary>
		/// Padding added on every side of the reported box; at 0.0 the box equals the profile's
		/// extents exactly.
		/// </summary>
		double border = 0.0;
		bool invert = false; //Призначення: якщо true, то текстура буде отражена по оси Х і її необхідно буде відобразити, якщо накладати на балку справа вліво

		public ais7IssoObject3D_Beam(ais7GbBeam b, double length, bool inv)
		{
			beam = b;
			Lp = length;
			invert = inv;
		}

		#region Реализация интерфейса 3D OpenGl объекта

		public aisBox GetObjectSize(ais7PlaneViewSettings settings)
		{
			// The box covers only the profile's X and Y ranges, with zeros for the last pair, so
			// the beam length is not part of it and the container adds Lps itself. For a profile
			// spanning X -0.5..0.5 and Y -1.2..0 the box is (-0.5, 0.5, -1.2, 0, 0, 0); an empty
			// profile makes Min throw.
			aisPoint[] points = beam.Profile;
			return new aisBox(points.Min(item => item.X) - border, points.Max(item => item.X) + border, points.Min(item => item.Y) - border, points.Max(item => item.Y) + border, 0, 0);
		}
		public void Draw3D(aisVector3D location, ais7OpenGlViewSettings s)
		{
			// points is the closed outline used for the side faces; drawProfile holds the polygons
			// that fill the end faces, each drawn as its own GL_POLYGON.
			aisPoint[] points = beam.Profile;
			List<aisPoint[]> drawProfile = beam.drawProfile;

			//Начало трехмерной отрисовки

			Gl.glEnable(Gl.GL_LIGHTING);
			Gl.glEnable(Gl.GL_BLEND);
			// s.Blend is used as the alpha of the colour and of every material component, so the
			// whole beam fades by the same amount.
			Gl.glColor4f(1.0f, 1.0f, 1.0f, s.Blend);
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT, new float[4] { 0.63f, 0.63f, 0.63f, s.Blend });
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, new float[4] { 0.75f, 0.75f, 0.75f, s.Blend });
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[4] { 0.0f, 0.0f, 0.0f, s.Blend });
			Gl.glEnable(Gl.GL_TEXTURE_2D);
			Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.jlb));

			Gl.glNormal3f(0, 1, 0);

			//Рисуем сечения балки
			foreach (var p in drawProfile) 
			{
				Gl.glBegin(Gl.GL_POLYGON);
				for (int i = 0; i < p.Count(); i++)
				{
					// Texture coordinates come straight from the profile: U is -X, negated again
					// when invert is set, and V is Y. A point at X = 0.3 gets U = -0.3, or 0.3
					// when inverted. Profile X maps to world X and profile Y maps to world Z.
					Gl.glTexCoord2f((invert ? -1 : 1) * (-p[i].Xf), p[i].Yf);
					Gl.glVertex3f((float)(p[i].X + location.X), (float)location.Y, (float)(p[i].Y + location.Z));
				}
				Gl.glEnd();
			}

			//Рисуем боковые грани балки
			Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.metall));
			// Each pair of consecutive outline points gives one side quad, so n points give n-1
			// quads here; the closing edge from the last point back to the first is drawn after
			// the loop.
			for (int i = 0; i < points.Count() - 1; i++)
			{
				aisVector3D p1 = new aisVector3D(points[i].X + location.X, location.Y, points[i].Y + location.Z);
				aisVector3D p2 = new aisVector3D(points[i].X + location.X, Lp + location.Y, points[i].Y + location.Z);
				aisVector3D p3 = new aisVector3D(points[i + 1].X + location.X, Lp + location.Y, points[i + 1].Y + location.Z);
				aisVector3D p4 = new aisVector3D(points[i + 1].X + location.X, location.Y, points[i + 1].Y + location.Z);

				// The first factor runs across the profile and the second runs along the beam, so
				// the two are perpendicular. The result's length is the edge length times Lp, and
				// the vector is negated before it is passed to glNormal3f.
				aisVector3D n1 = (p3 - p2).crossProduct(p2 - p1);

				Gl.glBegin(Gl.GL_QUADS);

				Gl.glNormal3f(-n1.Xf, -n1.Yf, -n1.Zf);
				Gl.glTexCoord2f(0, 0);
				Gl.glVertex3f(p1.Xf, p1.Yf, p1.Zf);
				// U runs 0..10 along the length whatever Lp is, so the side texture repeats ten
				// times over the span; V runs 0..1 across one outline edge.
				Gl.glTexCoord2f(10f, 0);
				Gl.glVertex3f(p2.Xf, p2.Yf, p2.Zf);
				Gl.glTexCoord2f(10f, 1);
				Gl.glVertex3f(p3.Xf, p3.Yf, p3.Zf);
				Gl.glTexCoord2f(0, 1);
				Gl.glVertex3f(p4.Xf, p4.Yf, p4.Zf);

				Gl.glEnd();
				// Lighting is switched off so the black outline is not shaded, and switched back
				// on so the next quad is lit.
				Gl.glDisable(Gl.GL_LIGHTING);
				Gl.glColor4f(0, 0, 0, s.Blend);
				Gl.glLineWidth(1);
				Gl.glBegin(Gl.GL_LINE_LOOP);
				Gl.glVertex3f(p1.Xf, p1.Yf, p1.Zf);
				Gl.glVertex3f(p2.Xf, p2.Yf, p2.Zf);
				Gl.glVertex3f(p3.Xf, p3.Yf, p3.Zf);
				Gl.glVertex3f(p4.Xf, p4.Yf, p4.Zf);
				Gl.glEnd();
				Gl.glEnable(Gl.GL_LIGHTING);
			}
			// Closing face between the last and first outline points; an empty profile makes
			// points[-1] throw here.
			aisVector3D last1 = new aisVector3D(points[points.Count() - 1].X + location.X, location.Y, points[points.Count() - 1].Y + location.Z);
			aisVector3D last2 = new aisVector3D(points[points.Count() - 1].X + location.X, Lp + location.Y, points[points.Count() - 1].Y + location.Z);
			aisVector3D first2 = new aisVector3D(points[0].X + location.X, Lp + location.Y, points[0].Y + location.Z);
			aisVector3D first1 = new aisVector3D(points[0].X + location.X, location.Y, points[0].Y + location.Z);


			aisVector3D last_n1 = (first2 - last2).crossProduct(last2 - last1);

			Gl.glNormal3f(-last_n1.Xf, -last_n1.Yf, -last_n1.Zf);

			Gl.glBegin(Gl.GL_QUADS);
			//Рисуем последнюю грань
			Gl.glTexCoord2f(0, 0);
			Gl.glVertex3f(last1.Xf, last1.Yf, last1.Zf);
			Gl.glTexCoord2f(10f, 0);
			Gl.glVertex3f(last2.Xf, last2.Yf, last2.Zf);
			Gl.glTexCoord2f(10f, 1);
			Gl.glVertex3f(first2.Xf, first2.Yf, first2.Zf);
			Gl.glTexCoord2f(0, 1);
			Gl.glVertex3f(first1.Xf, first1.Yf, first1.Zf);
			Gl.glEnd();

			Gl.glDisable(Gl.GL_LIGHTING);
			Gl.glColor4f(0, 0, 0, s.Blend);
			Gl.glBegin(Gl.GL_LINE_LOOP);
			Gl.glVertex3f(last1.Xf, last1.Yf, last1.Zf);
			Gl.glVertex3f(last2.Xf, last2.Yf, last2.Zf);
			Gl.glVertex3f(first2.Xf, first2.Yf, first2.Zf);
			Gl.glVertex3f(first1.Xf, first1.Yf, first1.Zf);
			Gl.glEnd();
			Gl.glEnable(Gl.GL_LIGHTING);

			//Рисуем заднюю грань
			Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.jlb));
			// The back face at location.Y + Lp uses the opposite normal and the same texture
			// coordinates as the front, so the two end textures line up.
			Gl.glNormal3f(0, -1, 0);
			foreach (var p in drawProfile)
			{
				Gl.glBegin(Gl.GL_POLYGON);
				for (int i = 0; i < p.Count(); i++)
				{
					Gl.glTexCoord2f((invert ? -1 : 1) * (-p[i].Xf), p[i].Yf);
					Gl.glVertex3d(p[i].X + location.X, Lp + location.Y, p[i].Y + location.Z);
				}
				Gl.glEnd();
			}

			//Конец трехмерной отрисовки
			Gl.glDisable(Gl.GL_BLEND);
			Gl.glDisable(Gl.GL_LIGHTING);
			Gl.glDisable(Gl.GL_TEXTURE_2D);
			return;
		}

		#endregion Реализация интерфейса 3D OpenGl объекта

		#region Реализация интерфейса 2D OpenGl объекта

		public virtual void Draw2D(aisVector2D location, ais7PlaneViewSettings settings, bool selected)
		{
			return;
		}

		public virtual void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
		{
			Draw2D(location, settings, false);
		}

		/// <summary>
		/// Maps profile points to screen pixels: scales by settings.k, adds the location and
		/// negates Y because screen Y grows downward, then truncates to int. For point (1.5, 2)
		/// with k = 100 and location (10, 20) the result is (160, -180).
		/// </summary>
		private System.Drawing.Point[] getGraphicsProfile(aisVector2D[] profile, aisVector2D location, ais7PlaneViewSettings settings, double h)
		{
			System.Drawing.Point[] points = profile.ToList().ConvertAll<System.Drawing.Point>(item =>
				new System.Drawing.Point((int)(item.X * settings.k + location.Xi), (int)(-item.Y * settings.k + location.Yi))
			).ToArray();
			return points;
		}

		/// <summary>
		/// Vertical and horizontal extents of a profile; an empty array makes Max throw.
		/// </summary>
		public double Height(aisVector2D[] profile) { return profile.Max(item => item.Y) - profile.Min(item => item.Y); }
		public double Width(aisVector2D[] profile) { return profile.Max(item => item.X) - profile.Min(item => item.X); }
		#endregion Реализация интерфейса 2D OpenGl объекта

		#region Реализация интерфейса оболочки 3D OpenGl объекта

		public bool IsVisible() { return true; }
		public string ObjectName() { return "Балка"; }
		/// <summary>
		/// Has no child objects for any type; callers get null rather than an empty array.
		/// </summary>
		public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type) { return null; }
		#endregion Реализация интерфейса оболочки 3D OpenGl объекта

		#region Методы интерфейса ais7ViewObject

		public Padding Margins2D(System.Drawing.Graphics gr)
		{
			return new Padding();
		}

		#endregion

		#region Методы интерфейса ианициализации ресурсов трёхмерных объектов

		public void AllocateResources() { }
		public void DeAllocateResources() { }

		#endregion Методы интерфейса ианициализации ресурсов трёхмерных объектов
	}
}
