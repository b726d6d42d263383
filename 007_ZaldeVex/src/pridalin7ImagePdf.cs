/*
 * Wraps a PDF held as bytes so the viewer can treat it as an image. The bytes go to a uniquely
 * named temp file, which is loaded through the FPDFView wrappers; every page is opened and kept in
 * pdf_pages, and page 0's size becomes the image's absolute size. Loading runs on a worker thread
 * unless wait is set, moves ImageLoadedState from Loading to Loaded, and ends with DoOnLoad.
 * Drawing, rasterising, saving and printing all use the open page handles, and FreeImage closes
 * them. FPDFView serialises native calls through one lock, and its save path sends native write
 * callbacks back to a MemoryStream by integer id.
 */
using TallaRel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using AisImageCore;
using System.IO;
using ZaldeVex.Forms;
using AisModuleCoreUI;
using AisModuleCore;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Linq;
using System.Threading;

namespace ZaldeVex
{
	public class ais7ImagePdf : ais7ImageBase
	{
		/// <summary>
		/// Native document handle; zero means not yet loaded or already freed.
		/// </summary>
		nint pdf_doc;
		/// <summary>
		/// Holds one open page handle per page, filled in index order by loadFile; it is null
		/// before loading and after FreeImage.
		/// </summary>
		nint []pdf_pages;
		/// <summary>
		/// Page 0's size as reported by FPDF_GetPageSizeByIndex; AbsSize and IsAbsSize read these
		/// two fields.
		/// </summary>
		double pHeight;
		double pWidth;
		public override aisPoint AbsSize { get => new aisPoint(pWidth, pHeight); }
		/// <summary>
		/// Stays false until loadFile has read page 0's size.
		/// </summary>
		public override bool IsAbsSize { get => pWidth > 0 && pHeight > 0; }
		public override string ImageExt { get => "pdf"; }

		public override bool RasterImage { get => false; }
		/// <summary>
		/// An index at or past the page count gives (0,0); the size comes from the open page
		/// handle, not from the cached page 0 size.
		/// </summary>
		public aisPoint AbsPageSize(int pageNum)
		{
			if (pageNum >= pdf_pages.Count())
				return new aisPoint(0, 0);
			return new aisPoint((float)FPDFView.FPDF_GetPageWidth(pdf_pages[pageNum]),
				(float)FPDFView.FPDF_GetPageHeight(pdf_pages[pageNum]));
		}
		/// <summary>
		/// A page counts as landscape only when strictly wider than tall, so a square page and an
		/// out-of-range index both give false.
		/// </summary>
		public bool Landscape(int pageNum)
		{
			if (pageNum >= pdf_pages.Count())
				return false;
			return FPDFView.FPDF_GetPageWidth(pdf_pages[pageNum]) > FPDFView.FPDF_GetPageHeight(pdf_pages[pageNum]);
		}
		/// <summary>
		/// Draws random names until one is not present in the app temp directory, so loadFile's
		/// FileMode.Create does not overwrite a file that existed at check time.
		/// </summary>
		private string newFileName()
		{
			string f = Path.GetRandomFileName() + ".pdf";
			while (File.Exists(aisAppCoordinator.Instance.TempAppDir + @"\" + f))
				f = Path.GetRandomFileName() + ".pdf";
			return f;
		}
		/// <summary>
		/// Loads synchronously on the calling thread from the source's bytes, unlike the byte-array
		/// constructor.
		/// </summary>
		public ais7ImagePdf(ais7ImagePdf source, aisImageType ext) : base(source.ImageData, ext, source.Viewer)
		{
			ImageLoadedState = ImageState.Loaded;
			loadFile(new MemoryStream(ImageData)); // own document and pages: freeing the source leaves them open
		}

		/// <summary>
		/// Returns as soon as the load thread starts unless wait is true; callers that skip waiting
		/// must check ImageLoadedState before touching pages.
		/// </summary>
		public ais7ImagePdf(byte[] data, aisImageType ext, zaldeVex viewer, bool wait = false) : base(data, ext, viewer)
		{
			ImageLoadedState = ImageState.Loading;
			MemoryStream stream = new MemoryStream(data);
			Thread t = new Thread(new ParameterizedThreadStart(loadFile));
			t.Start(stream);
			if (wait)
				t.Join();
		}
		/// <summary>
		/// Expects a MemoryStream and disposes it once its bytes are on disk, because the library
		/// is given a file path rather than memory.
		/// </summary>
		void loadFile(object data)
		{
			ImageLoadedState = ImageState.Loading;
			string str = aisAppCoordinator.Instance.TempAppDir + @"\" + newFileName();
			FileStream file = new FileStream(str, FileMode.Create);
			file.Write((data as MemoryStream).ToArray(), 0, (int)(data as MemoryStream).Length);
			file.Close();
			(data as MemoryStream).Dispose();
			// FPDF_AddRef is tried first; only if it throws is the library initialised with the
			// process handle.
			try
			{
				FPDFView.FPDF_AddRef();
			}
			catch (Exception)
			{
				FPDFView.FPDF_InitLibrary(System.Diagnostics.Process.GetCurrentProcess().Handle);
			}
			pdf_doc = FPDFView.FPDF_LoadDocument(str.Replace('\\', Path.DirectorySeparatorChar), string.Empty); // путь - библиотеке вне Mono: разделители папок системы
			int page_cnt = FPDFView.FPDF_GetPageCount(pdf_doc);
			pdf_pages = new nint[page_cnt];
			for (int i = 0; i < page_cnt; i++)
				pdf_pages[i] = FPDFView.FPDF_LoadPage(pdf_doc, i);
			// Only page 0 sets pWidth and pHeight, so a document whose pages differ in size
			// reports the first page's size.
			FPDFView.FPDF_GetPageSizeByIndex(pdf_doc, 0, out pWidth, out pHeight);
			// Loaded is set only after every page is open; ConvertImage's wait and FreeImage's
			// check both rely on this order.
			ImageLoadedState = ImageState.Loaded;
			DoOnLoad();
		}
		/// <summary>
		/// Reads 0 while pdf_pages is null, that is, before loading finishes and after FreeImage.
		/// </summary>
		public int PageCount { get => pdf_pages == null ? 0 : pdf_pages.Length; }
		private void FitToScreen2()
		{
			Viewer.FitToScreen();
		}
		/// <summary>
		/// Closes each page before the document, then zeroes the fields, so a second call skips the
		/// native closes; base.FreeImage runs in every case.
		/// </summary>
		public override void FreeImage()
		{
			// a document that loadFile is still loading is not closed under it
			if (ImageLoadedState == ImageState.Loaded && pdf_doc != IntPtr.Zero)
			{
				foreach (nint page in pdf_pages)
					FPDFView.FPDF_ClosePage(page);
				FPDFView.FPDF_CloseDocument(pdf_doc);
				pdf_pages = null;
				pdf_doc = IntPtr.Zero;
			}
			base.FreeImage();
		}

		/// <summary>
		/// Renders one page straight into gr's device context, with rect rounded to whole pixels;
		/// the HDC is released on every path, the early return included, before gr can be used
		/// again.
		/// </summary>
		public void Draw(Graphics gr, RectangleF rect, int pageIndex)
		{
			{
				IntPtr hdc = gr.GetHdc();

				// Nothing is drawn when there is no document, the index is past the last page, or
				// that page failed to load.
				if (pdf_doc == IntPtr.Zero
					|| pageIndex >= pdf_pages.Count()
					|| pdf_pages[pageIndex] == IntPtr.Zero)
				{
					gr.ReleaseHdc(hdc);
					return;
				}

				try
				{
					FPDFView.FPDF_RenderPage(
					hdc,
					pdf_pages[pageIndex],
					Convert.ToInt32(rect.Left),
					Convert.ToInt32(rect.Top),
					Convert.ToInt32(rect.Width),
					Convert.ToInt32(rect.Height),
					0, //normal orientation
					3
					);
				}
				finally
				{
					gr.ReleaseHdc(hdc);
				}
			}
		}

		public override void Draw(Graphics gr, RectangleF rect)
		{
			Draw(gr, rect, 0);
		}

		/// <summary>
		/// Saves the open document through FPDF_SaveAsCopy into a fresh stream; the returned bytes
		/// are whatever the write callback appended, and the save's bool result is not checked.
		/// </summary>
		public byte[] ToByteArray()
		{
			MemoryStream output = new MemoryStream();
			FPDFView.FPDF_SaveAsCopy(pdf_doc, output, Pdfium.FPDF_SAVE_FLAGS.FPDF_INCREMENTAL);
			return output.ToArray();
		}

		/// <summary>
		/// Sleeps in 10 ms steps until loading finishes, then draws page 0 into a 32bpp
		/// premultiplied bitmap sized by AbsSize rounded, for example 595.3 by 841.9 giving 595 by
		/// 842.
		/// </summary>
		internal Image ConvertImage()
		{
			while (ImageLoadedState != ImageState.Loaded)
				System.Threading.Thread.Sleep(10);
			Bitmap bmp = new Bitmap(Convert.ToInt32(AbsSize.X), Convert.ToInt32(AbsSize.Y), PixelFormat.Format32bppPArgb);
			using (Graphics g = Graphics.FromImage(bmp))
				Draw(g, new Rectangle(0, 0, bmp.Width, bmp.Height));
			return bmp;
		}


		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			IntPtr hdc = e.Graphics.GetHdc();
			int physicalWidth = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALWIDTH);
			int physicalHeight = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALHEIGHT);
			int physicalOffsetX = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALOFFSETX);
			int physicalOffsetY = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALOFFSETY);
			int aspectX = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.ASPECTX);
			int aspectY = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.ASPECTY);
			// Margin bounds are in hundredths of an inch; dividing the device aspect values by 100
			// scales them into device units, e.g. a 700-wide margin box with ASPECTX 600 gives w =
			// 4200.
			float factorX = aspectX / 100f;
			float factorY = aspectY / 100f;
			double aspRatio = AbsSize.X / AbsSize.Y;
			int w = (int)((e.MarginBounds.Right - e.MarginBounds.Left) * factorX);
			// Top minus Bottom is negative, so the negation yields a positive height.
			int h = -(int)((e.MarginBounds.Top - e.MarginBounds.Bottom) * factorY);
			int x = (int)(e.MarginBounds.Left * factorX);
			int y = physicalOffsetY + (int)(e.MarginBounds.Top * factorY);
			int printableMarginX = (((sender as PrintDocument).DefaultPageSettings.PaperSize.Width -
				(int)(sender as PrintDocument).DefaultPageSettings.PrintableArea.Width))
				* (int)factorX;
			int printableMarginY = (((sender as PrintDocument).DefaultPageSettings.PaperSize.Height -
				(int)(sender as PrintDocument).DefaultPageSettings.PrintableArea.Height))
				* (int)factorY;

			// Clip size and the clip's offset inside ImageRect, used to shift the page so the
			// clip's corner lands at the margin origin.
			float cw = ClipRect.Width;
			float ch = ClipRect.Height;
			float dx = ClipRect.Location.X - ImageRect.Location.X;
			float dy = ClipRect.Location.Y - ImageRect.Location.Y;

			float anr = 1;

			float pw = 1;
			float ph = 1;
			float prM = 1;
			float prH = 1;
			float rw, rh, sw, sh;
			// On portrait paper a wider image keeps its axes, while a taller one uses the inverse
			// ratio and swaps w and h; e.g. ImageRect 200x100 gives anr 2, so w 4200 becomes 8400
			// and h 5000 becomes 2500, and prM and prH relate the results to the physical page
			// size.
			if (!(sender as PrintDocument).DefaultPageSettings.Landscape)
			{
				pw = w;
				ph = h;
				anr = ImageRect.Width / ImageRect.Height;
				if (ImageRect.Width > ImageRect.Height)
				{
					w = (int)(w * anr);
					h = (int)(h / anr);
					prM = (float)h / physicalWidth;
					prH = (float)w / physicalHeight;
				}
				else
				{
					anr = 1 / anr;
					w = (int)(w * anr);
					h = (int)(h / anr);
					int t = w;
					w = h;
					h = t;
					prH = (float)w / physicalWidth;
					prM = (float)h / physicalHeight;
				}
			}
			else
			{
				pw = w;
				ph = h;
				anr = ImageRect.Width / ImageRect.Height;
				if (ImageRect.Width > ImageRect.Height)
				{
					anr = 1 / anr;
					w = (int)(w * anr);
					h = (int)(h / anr);
					int t = w;
					w = h;
					h = t;
					prH = (float)w / physicalWidth;
					prM = (float)h / physicalHeight;
				}
				else
				{
					w = (int)(w * anr);
					h = (int)(h / anr);
					prM = (float)h / physicalWidth;
					prH = (float)w / physicalHeight;
				}
			}

			// rw and rh say how many times the image exceeds the clip; sw and sh are device units
			// per image unit.
			rw = ImageRect.Width / cw;
			rh = ImageRect.Height / ch;
			sw = w / ImageRect.Width;
			sh = h / ImageRect.Height;
			float wholePageW = 0;
			float wholePageH = 0;
			// Zero clip width prints the whole page; prop is recomputed only where image and paper
			// orientation differ, and stays 1 otherwise.
			if (ClipRect.Width == 0)
			{
				float prop = 1f;
				if ((sender as PrintDocument).DefaultPageSettings.Landscape)
				{
					if (ImageRect.Width / ImageRect.Height > 1)
					{
						prH = (float)w / physicalWidth;
						prM = (float)h / physicalHeight;
					}
					else
					{
						prop = Math.Min(pw / w, ph / h);
						prM = (float)h / physicalWidth;
						prH = (float)w / physicalHeight;
					}
				}
				else
				{
					if (ImageRect.Width / ImageRect.Height > 1)
					{
						prop = Math.Min(pw / w, ph / h);
						prM = (float)h / physicalWidth;
						prH = (float)w / physicalHeight;
					}
					else
					{
						prH = (float)w / physicalWidth;
						prM = (float)h / physicalHeight;
					}
				}
				// Only page 0 is printed, placed at the margin origin.
				FPDFView.FPDF_RenderPage(
					hdc,
					pdf_pages[0],
					x, //start x
					y, //start y
					(int)(w * prM * prop), //size x
					(int)(h * prH * prop), //size y
					0, //normal orientation
					3
					);
			}
			else
			{
				// The smaller of rw and rh enlarges the clip, prop fits it into the margin box,
				// and the negative offsets push the area before the clip off the margin origin.
				float rx, ry;
				float proportion = Math.Min(rw, rh);
				if ((sender as PrintDocument).DefaultPageSettings.Landscape)
				{
					rx = cw * proportion * sw;
					ry = ch * proportion * sh;
					float prop = Math.Min(pw / rx, ph / ry);
					wholePageW = rx * prM * prop;
					wholePageH = ry * prH * prop;
					FPDFView.FPDF_RenderPage(
						hdc,
						pdf_pages[0],
						(int)(-dx * sw * proportion * prop * prM) + x, //start x
						(int)(-dy * sh * proportion * prop * prH) + y, //start y
						(int)(w * proportion * prop * prM), //size x
						(int)(h * proportion * prop * prH), //size y
						0, //normal orientation
						3
						);
				}
				else
				{
					rx = cw * proportion * sw;
					// Portrait paper uses the full height h for ry rather than a clip-based value.
					ry = h;
					float prop = Math.Min(pw / rx, ph / ry);
					wholePageW = rx * prM * prop;
					wholePageH = ry * prH * prop;
					FPDFView.FPDF_RenderPage(
						hdc,
						pdf_pages[0],
						(int)(-dx * sw * proportion * prop * prM) + x, //start x
						(int)(-dy * sh * prop * proportion * prH) + y, //start y
						(int)(w * prop * proportion * prM), //size x
						(int)(h * prop * proportion * prH), //size y
						0, //normal orientation
						3
						);
				}
				// Paints white over the strips left of and above the margins and beyond the
				// printed clip extent, converted back from device units, so page content outside
				// the clip is hidden.
				using (Graphics gr = Graphics.FromHdc(hdc))
				{
					gr.FillRectangle(Brushes.White, new Rectangle(0, 0, e.MarginBounds.Left, e.PageBounds.Height));
					gr.FillRectangle(Brushes.White, new Rectangle(0, 0, e.PageBounds.Width, e.MarginBounds.Top));
					gr.FillRectangle(Brushes.White, new Rectangle((int)(wholePageW / factorX + e.MarginBounds.Left), 0, e.PageBounds.Width, e.PageBounds.Height));
					gr.FillRectangle(Brushes.White, new Rectangle(0, (int)(wholePageH / factorY + e.MarginBounds.Top), e.PageBounds.Width, e.PageBounds.Height));
				}
			}

			e.Graphics.ReleaseHdc(hdc);
			// Each print job produces exactly one sheet.
			e.HasMorePages = false;
		}

		public override void PrintPreview()
		{
			PrintDocument printDocument = new PrintDocument();
			printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
			// Margins are in hundredths of an inch, as PrintDocument expects.
			printDocument.DefaultPageSettings.Margins = new Margins(78, 39, 59, 39);
			if (!((AbsSize.X / dpiX * 100) <= printDocument.DefaultPageSettings.PaperSize.Width -
				 printDocument.DefaultPageSettings.Margins.Right +
				 printDocument.DefaultPageSettings.Margins.Left))
			{

				printDocument.DefaultPageSettings.Landscape = AbsSize.X > AbsSize.Y;
			}
			// With no clip the orientation follows the whole image, otherwise the clip's shape; a
			// square gives portrait.
			if (ClipRect.Width == 0)
				printDocument.DefaultPageSettings.Landscape = AbsSize.X > AbsSize.Y;
			else
				printDocument.DefaultPageSettings.Landscape = ClipRect.Width > ClipRect.Height;
			if (printDocument.DefaultPageSettings.Landscape)
			{
				// Landscape swaps to a larger top margin.
				printDocument.DefaultPageSettings.Margins = new Margins(39, 39, 78, 39);
			}
			// The dialog is modal, so both it and the PrintDocument are disposed only after the
			// user closes it.
			Forms.ais7FormImagePrint fp = new Forms.ais7FormImagePrint(printDocument);
			fp.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
			fp.Dispose();
			printDocument.Dispose();
		}


	}
	/// <summary>
	/// Every wrapper except the three direct imports above takes the same lock before calling into
	/// the native library.
	/// </summary>
	internal class FPDFView
	{
		[DllImportAttribute("fpdfsdk.dll", EntryPoint = "FPDF_InitLibrary")]
		public static extern void FPDF_InitLibrary(IntPtr hInstance);
		[DllImportAttribute("fpdfsdk.dll", EntryPoint = "FPDF_CloseDocument")]
		public static extern void FPDF_CloseDocument(IntPtr pdf_doc);
		[DllImportAttribute("fpdfsdk.dll", EntryPoint = "FPDF_ClosePage")]
		public static extern void FPDF_ClosePage(IntPtr pdf_page);
		/// <summary>
		/// The lock target is one interned string instance, so all wrappers here share a single
		/// monitor.
		/// </summary>
		private static readonly string LockString = string.Intern("e362349b-001d-4cb2-bf55-a71606a3e36f");
		public static void FPDF_AddRef()
		{
			lock (LockString)
			{
				Pdfium.FPDF_AddRef();
			}
		}
		public static nint FPDF_LoadMemDocument(SafeHandle data_buf, int size, string password)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_LoadMemDocument(data_buf, size, password);
			}
		}
		public static nint FPDF_LoadMemDocument(byte []data_buf, int size, string password)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_LoadMemDocument(data_buf, size, password);
			}
		}
		public static nint FPDF_LoadDocument(string file_path, string password)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_LoadDocument(file_path, password);
			}
		}
		public static int FPDF_GetPageCount(nint document)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_GetPageCount(document);
			}
		}
		public static nint FPDF_LoadPage(nint document, int page_index)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_LoadPage(document, page_index);
			}
		}
		public static int FPDF_GetPageSizeByIndex(nint document, int page_index, out double width, out double height)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_GetPageSizeByIndex(document, page_index, out width, out height);
			}
		}
		public static double FPDF_GetPageWidth(nint page)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_GetPageWidth(page);
			}
		}
		public static double FPDF_GetPageHeight(nint page)
		{
			lock (LockString)
			{
				return Pdfium.FPDF_GetPageHeight(page);
			}
		}

		public static void FPDF_RenderPage(IntPtr dc, IntPtr page,
			 int start_x, int start_y, int size_x, int size_y,
			 int rotate, int flags)
		{
			lock (LockString)
			{
				Pdfium.FPDF_RenderPage(dc, page, start_x, start_y, size_x, size_y, rotate, flags);
			}
		}

		/// <summary>
		/// The stream's id travels through the native struct and the callback looks it up again;
		/// Unregister runs in finally so the id is dropped even if the save throws, and the
		/// callbacks run while the lock is held.
		/// </summary>
		public static bool FPDF_SaveAsCopy(IntPtr doc, MemoryStream output, Pdfium.FPDF_SAVE_FLAGS flags)
		{
			int stream = StreamManager.Register(output);

			try
			{
				Pdfium.FPDF_FILEWRITE writer = new Pdfium.FPDF_FILEWRITE
				{
					stream = (IntPtr)stream,
					version = 1,
					WriteBlock = Marshal.GetFunctionPointerForDelegate(_saveBlockDelegate)
				};
				lock (LockString)
				{
					return Pdfium.FPDF_SaveAsCopy(doc, writer, flags);
				}
			}
			finally
			{
				StreamManager.Unregister(stream);
			}
		}

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate int FPDF_SaveBlockDelegate(IntPtr fileWrite, IntPtr data, uint size);

		/// <summary>
		/// Kept in a static field so the delegate behind the marshalled function pointer is not
		/// garbage-collected while native code may call it.
		/// </summary>
		private static readonly FPDF_SaveBlockDelegate _saveBlockDelegate = new FPDF_SaveBlockDelegate(FPDF_SaveBlock);

		/// <summary>
		/// Ids start at 0 and only increase, so each save gets an id no other save has used.
		/// </summary>
		private static class StreamManager
		{
			private static Dictionary<int, MemoryStream> streamCollector = new Dictionary<int, MemoryStream>();
			private static int absoluteId = 0;

			public static int Register(MemoryStream output)
			{
				streamCollector.Add(absoluteId, output);
				return absoluteId++;
			}
			public static void Unregister(int id)
			{
				streamCollector.Remove(id);
			}

			public static MemoryStream Get(int id)
			{
				return streamCollector[id];
			}
		}

		/// <summary>
		/// Reads the native struct to recover the id, copies size bytes into a managed array and
		/// appends them; it returns size on success and 0 when the write throws.
		/// </summary>
		private static int FPDF_SaveBlock(IntPtr fileWrite, IntPtr data, uint size)
		{
			Pdfium.FPDF_FILEWRITE fileWriteStruct = new Pdfium.FPDF_FILEWRITE();
			Marshal.PtrToStructure<Pdfium.FPDF_FILEWRITE>(fileWrite, fileWriteStruct);

			MemoryStream output = StreamManager.Get((int)fileWriteStruct.stream);
			if (output == null)
				return 0;
			var managedData = new byte[size];
			Marshal.Copy(data, managedData, 0, (int)size);
			try
			{
				output.Write(managedData, 0, (int)size);
				return (int)size;
			}
			catch
			{
				return 0;
			}
		}
	}
}
