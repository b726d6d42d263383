/*
 * Lays out a skewed or straight span of precast beams from a beam scheme and draws the beams, the
 * deck overplate and the stiffening diaphragms between beams. Each beam's start is found by adding
 * the spacings C of all earlier beams along X, then shifting along Y by X times the tangent of the
 * obliquity, so beams on a skew span are staggered. GetObjectSize repeats the same placement from
 * a zero origin and merges the per-beam boxes into the overall size. Beam objects are built once
 * in the constructor, and drawing happens only when the scheme is initialized; any exception
 * raised while drawing ends the drawing of this object without being reported.
 */
using System;
using System.Linq;
using Tao.OpenGl;
using Ais7Object3dView.IssoObjects;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using Ais7Object3dView;
using TallaRel;
#pragma warning disable 612


namespace AisPcUI.PSModels
{
	class ais7IssoObject3D_Beams : ais7IssoObject3D
	{
		ais7GbBeamSxema beamSchema;
		double Lps; //Пролет ПС
		/// <summary>
		/// One entry per item of Балки at the same index; an entry stays null when its type is not
		/// ais7GbBeam, and the array stays null when the scheme is not initialized.
		/// </summary>
		ais7IssoObject3D_Beam[] beams;

		public ais7IssoObject3D_Beams(ais7GbBeamSxema sxema, double Lps)
			: base(-1, -1)
		{

			beamSchema = sxema;
			this.Lps = Lps;

			if (beamSchema.IsInitialized)
			{
				beams = new ais7IssoObject3D_Beam[beamSchema.Балки.Count()];
				for (int i = 0; i < beamSchema.Балки.Count(); i++)
				{
					ais7GbBeam b = null;
					// Код, cast to int, indexes Типы to find the beam's type; any other type
					// leaves b null.
					if (beamSchema.Типы[(int)beamSchema.Балки[i].Код] is ais7GbBeam) b = beamSchema.Типы[(int)beamSchema.Балки[i].Код] as ais7GbBeam;
                    // invert is true for indices 0, 2, 4 and so on, so neighbouring beams get
                    // mirrored end textures.
                    if (b != null) beams[i] = new ais7IssoObject3D_Beam(b, Lps, (i % 2 == 0));	//Для всех нечетных меняем направление наклона текстуры разработки;
				} //for
			} //if
		}

		public override string ObjectName() { return "Компоновка ЖБ ПС"; }
		public override void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
		{
			if (!settings.IsVisible(this)) return;

			try
			{
				// k converts the obliquity from degrees to the Y shift per unit of X. At 30° k is
				// about 0.577, so a beam starting at X = 2 moves about 1.155 along Y.
				double k = Math.Tan(beamSchema.Obliquity * Math.PI / 180.0);

				if (beamSchema.IsInitialized)
				{
					double overplateWidth = beamSchema.OverplateWidth;

					for (int i = 0; i < beamSchema.Балки.Count(); i++)
					{
						// Every beam starts overplateWidth below location.Z, raised by 0.01.
						aisVector3D startP = new aisVector3D(location.X, location.Y, location.Z + 0.01 - overplateWidth);

						// The X offset is the sum of C[0..i-1]. With C = {1.5, 1.5}, the beams
						// start at 0, 1.5 and 3.0; C needs at least Count-1 entries.
						for (int j = 0; j < i; j++)
							startP.X += beamSchema.C[j];

						startP.Y += startP.X * k;

						if (beams[i] != null) beams[i].Draw3D(startP, settings);
						
					}

					//Рисуем диафрагмы
					double hf = beamSchema.Типы[(int)beamSchema.Балки[0].Код].hf;
					Gl.glEnable(Gl.GL_TEXTURE_2D);
					Gl.glEnable(Gl.GL_BLEND);
					Gl.glDisable(Gl.GL_LIGHTING);

					if (beamSchema.HasOverplate)
					{
						//Вычисление длины ребра плитки перекрытия и уклона плитки перекрытия
						double deltaCeil = beamSchema.psSxema.MaxX - beamSchema.psSxema.MinX;
						// Y shifts of the slab edges at psSxema.MaxX and MinX. They are applied to
						// the textureEnd and textureStart edges so the slab ends follow the skew.
						double leftCeilDeep = (Math.Tan(beamSchema.Obliquity * Math.PI / 180.0) * beamSchema.psSxema.MaxX);
						double rightCeilDeep = (Math.Tan(beamSchema.Obliquity * Math.PI / 180.0) * beamSchema.psSxema.MinX);
						//Рисуем перекрытие
						Gl.glBindTexture(Gl.GL_TEXTURE_2D, settings.GetTexture(ais7EnumTexture.metall));
						// Four quads: the top at location.Z, the underside at location.Z -
						// overplateWidth and the two long sides. The texture repeats every 0.5
						// units, so a slab 10 wide gets 20 repeats across.
						Gl.glBegin(Gl.GL_QUADS);
						Gl.glColor4f(1, 1, 1, settings.Blend);
						//Правый торец
						double textureStart = -beamSchema.LeftArm + location.X;	//Смещает лицевую грань рабочего проезда к левой кромке плитки перекрытия
						double textureEnd = beamSchema.FullBeamWidth + textureStart;		//Смещает лицевую грань рабочего проезда к правой кромке плитки перекрытия

						Gl.glTexCoord2d(0, 0);
						Gl.glVertex3d(textureStart, 0 + rightCeilDeep, location.Z);
						Gl.glTexCoord2d(deltaCeil / 0.5, 0);
						Gl.glVertex3d(textureEnd, 0 + leftCeilDeep, location.Z);
						Gl.glTexCoord2d(deltaCeil / 0.5, Lps / 0.5);
						Gl.glVertex3d(textureEnd, Lps + leftCeilDeep, location.Z);
						Gl.glTexCoord2d(0, Lps / 0.5);
						Gl.glVertex3d(textureStart, Lps + rightCeilDeep, location.Z);
						//Лицевой бок
						Gl.glTexCoord2d(0, 0);
						Gl.glVertex3d(textureStart, 0 + rightCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(deltaCeil / 0.5, 0);
						Gl.glVertex3d(textureEnd, 0 + leftCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(deltaCeil / 0.5, Lps / 0.5);
						Gl.glVertex3d(textureEnd, Lps + leftCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(0, Lps / 0.5);
						Gl.glVertex3d(textureStart, Lps + rightCeilDeep, location.Z - overplateWidth);
						//Задний бок
						Gl.glTexCoord2d(0, 0);
						Gl.glVertex3d(textureStart, Lps + rightCeilDeep, location.Z);
						Gl.glTexCoord2d(Lps / 0.5, 0);
						Gl.glVertex3d(textureStart, 0 + rightCeilDeep, location.Z);
						Gl.glTexCoord2d(Lps / 0.5, overplateWidth);
						Gl.glVertex3d(textureStart, 0 + rightCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(0, overplateWidth);
						Gl.glVertex3d(textureStart, Lps + rightCeilDeep, location.Z - overplateWidth);
						//Левый торец
						Gl.glTexCoord2d(0, 0);
						Gl.glVertex3d(textureEnd, 0 + leftCeilDeep, location.Z);
						Gl.glTexCoord2d(Lps / 0.5, 0);
						Gl.glVertex3d(textureEnd, Lps + leftCeilDeep, location.Z);
						Gl.glTexCoord2d(Lps / 0.5, overplateWidth);
						Gl.glVertex3d(textureEnd, Lps + leftCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(0, overplateWidth);
						Gl.glVertex3d(textureEnd, 0 + leftCeilDeep, location.Z - overplateWidth);
						Gl.glEnd();

						//Рабочий проезд
						Gl.glBindTexture(Gl.GL_TEXTURE_2D, settings.GetTexture(ais7EnumTexture.jlb));
						// The two slab ends, at Y 0 and Lps plus the skew shift, use the jlb
						// texture with V running to overplateWidth.
						Gl.glBegin(Gl.GL_QUADS);
						Gl.glColor4f(1, 1, 1, settings.Blend);
						Gl.glTexCoord2d(0, 0);
						Gl.glVertex3d(textureStart, 0 + rightCeilDeep, location.Z);
						Gl.glTexCoord2d(deltaCeil / 0.5, 0);
						Gl.glVertex3d(textureEnd, 0 + leftCeilDeep, location.Z);
						Gl.glTexCoord2d(deltaCeil / 0.5, overplateWidth);
						Gl.glVertex3d(textureEnd, 0 + leftCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(0, overplateWidth);
						Gl.glVertex3d(textureStart, 0 + rightCeilDeep, location.Z - overplateWidth);

						Gl.glTexCoord2d(0, 0);
						Gl.glVertex3d(textureStart, Lps + rightCeilDeep, location.Z);
						Gl.glTexCoord2d(deltaCeil / 0.5, 0);
						Gl.glVertex3d(textureEnd, Lps + leftCeilDeep, location.Z);
						Gl.glTexCoord2d(deltaCeil / 0.5, overplateWidth);
						Gl.glVertex3d(textureEnd, Lps + leftCeilDeep, location.Z - overplateWidth);
						Gl.glTexCoord2d(0, overplateWidth);
						Gl.glVertex3d(textureStart, Lps + rightCeilDeep, location.Z - overplateWidth);
						Gl.glEnd();
					}
					Gl.glEnable(Gl.GL_LIGHTING);

					// Diaphragms are drawn only when at least one position is listed and the
					// obliquity is not positive.
					if (beamSchema.Диафрагмы.Count() < 1 || beamSchema.Obliquity > 0)
					{
						Gl.glDisable(Gl.GL_TEXTURE_2D);
						Gl.glDisable(Gl.GL_BLEND);
						return;
					}
					//Рисуем промежуточные диафрагмы жесткости
					int leftStart = 0;
					int leftEnd = 0;
					
					// Each pair of neighbouring beam positions is one bay, so n positions give n-1
					// bays. The diaphragm spans from BeamPositions[i] + dist to BeamPositions[i+1]
					// - dist, where dist is half of beam i's b.
					for (int i = 0; i + 1 < beamSchema.BeamPositions.Length; i++)
					{
						double dist = beamSchema.Типы[(int)beamSchema.Балки[i].Код].b / 2;
						// A diaphragm at 0 (within 0.0001) is drawn from the span start inward by
						// DiaphragmWidth so it stays inside the span. Setting leftStart to 1 keeps
						// the centred loop from drawing it again.
						if (beamSchema.Диафрагмы[0] < 0.0001)
						{
							leftStart = 1;
							DrawCube(
								new aisVector3D(beamSchema.BeamPositions[i] + dist + location.X, -0.0001 + location.Y, -hf + location.Z),
								new aisVector3D(beamSchema.BeamPositions[i + 1] - dist + location.X, -0.0001 + beamSchema.DiaphragmWidth + location.Y, -beamSchema.DiaphragmHeight - hf + location.Z),
								settings.GetTexture(ais7EnumTexture.jlb),
								settings.GetTexture(ais7EnumTexture.jlb)
							);
						}
						// Same for a last diaphragm at Lps: it is drawn back from Lps, and leftEnd
						// stops the centred loop before it.
						if (Math.Abs(beamSchema.Диафрагмы.Last() - Lps) < 0.0001)
						{
							leftEnd = 1;
							DrawCube(
								new aisVector3D(beamSchema.BeamPositions[i] + dist + location.X, Lps - 0.0001 + location.Y, -hf + location.Z),
								new aisVector3D(beamSchema.BeamPositions[i + 1] - dist + location.X, Lps - 0.0001 - beamSchema.DiaphragmWidth + location.Y, -beamSchema.DiaphragmHeight - hf + location.Z),
								settings.GetTexture(ais7EnumTexture.jlb),
								settings.GetTexture(ais7EnumTexture.jlb)
							);
						}

						// The remaining diaphragms are centred on their positions, and all of them
						// hang from -hf to -hf - DiaphragmHeight below location.Z. A position of 6
						// with a width of 0.2 gives a diaphragm from 5.9 to 6.1.
						for (int j = leftStart; j + leftEnd < beamSchema.Диафрагмы.Count(); j++)
						{
							DrawCube(
								new aisVector3D(beamSchema.BeamPositions[i] + dist + location.X, beamSchema.Диафрагмы[j] + location.Y - beamSchema.DiaphragmWidth / 2, -hf + location.Z),
								new aisVector3D(beamSchema.BeamPositions[i + 1] - dist + location.X, beamSchema.Диафрагмы[j] + beamSchema.DiaphragmWidth / 2 + location.Y, -beamSchema.DiaphragmHeight - hf + location.Z),
								settings.GetTexture(ais7EnumTexture.jlb),
								settings.GetTexture(ais7EnumTexture.jlb)
							);
						}
					}

					Gl.glDisable(Gl.GL_TEXTURE_2D);
					Gl.glDisable(Gl.GL_BLEND);
				}

			}
			catch
			{
			}
				
		}

		/// <summary>
		/// Starts from an empty box, which is returned unchanged for an uninitialized scheme. Each
		/// beam's box is shifted by its X offset and skew shift, Lps is added to the upper bound,
		/// and the result is merged in.
		/// </summary>
		public override aisBox GetObjectSize(ais7PlaneViewSettings settings)
		{
			aisBox size = new aisBox();
			if (beamSchema.IsInitialized)
			{
				double k = Math.Tan(beamSchema.Obliquity * Math.PI / 180.0);

				for (int i = 0; i < beams.Count(); i++)
				{
					aisVector3D startP = new aisVector3D(0, 0, 0);

					for (int j = 0; j < i; j++)
						startP.X += beamSchema.C[j];

					startP.Y += startP.X * k;
					if (beams[i] == null) continue;
					aisBox itemSize = beams[i].GetObjectSize(settings);
					itemSize = new aisBox(itemSize.minX + startP.X, itemSize.maxX + startP.X, itemSize.minZ + startP.Y, itemSize.maxZ + startP.Y + Lps, itemSize.minY, itemSize.maxY);
					size = size.Merge(itemSize);
				}
			}
			return size;
		}
	}
}
