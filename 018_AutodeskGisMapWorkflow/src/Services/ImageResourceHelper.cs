using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Gis.Map.Workflow.ComponentModel;

namespace Autodesk.Gis.Map.Workflow.Services
{
	/// <summary>
	/// This class is a helper to load bitmap from manifest resource
	/// </summary>
	public class ImageResourceHelper
	{
		#region Get Drawing.Image Functions

		/// <summary>
		/// Gets the bitmap from type, and returns the bitmap as
		/// System.Drawing.Bitmap object
		/// </summary>
		/// <param name="activityType"></param>
		/// <returns></returns>
		public static System.Drawing.Image GetDrawingImage(Type activityType)
		{
			System.Drawing.Image bitmap = null;

			// Inherited ToolboxBitmapAttribute is included. The result is null when the type has
			// none.
			MemberInfo getType = activityType;
			object[] attributes =
			  getType.GetCustomAttributes(typeof(System.Drawing.ToolboxBitmapAttribute), true);
			if (attributes.Length > 0)
			{
				bitmap = (attributes[0] as System.Drawing.ToolboxBitmapAttribute).
					GetImage(activityType);
			}

			return bitmap;
		}

		/// <summary>
		/// Gets the bitmap from assembly specified, and returns the bitmap as
		/// System.Drawing.Bitmap object
		/// </summary>
		/// <param name="assem"></param>
		/// <param name="resName"></param>
		/// <returns></returns>
		public static System.Drawing.Image GetDrawingImage(Assembly assem, string resName)
		{
			System.Drawing.Image bitmap = null;

			// resName must be the full manifest resource name. An unknown name yields null.
			Stream resStream = assem.GetManifestResourceStream(resName);
			if (resStream != null)
				bitmap = new Bitmap(resStream);

			return bitmap;
		}

		#endregion Get Drawing.Image Functions

		#region Get Imaging.BitmapSource Functions

		/// <summary>
		/// Gets the bitmap from type, and returns the bitmap as
		/// System.Windows.Controls.Image object
		/// </summary>
		/// <param name="activityType"></param>
		/// <returns></returns>
		public static System.Windows.Controls.Image GetWPFImage(Type activityType)
		{
			// Always returns an Image, without a Source when the type has no toolbox bitmap, so
			// callers never get null here.
			System.Windows.Controls.Image image = new System.Windows.Controls.Image();
			Bitmap bitmap = GetDrawingImage(activityType) as Bitmap;
			if (bitmap != null)
			{
				// Converts through a GDI bitmap handle. Int32Rect.Empty takes the whole bitmap.
				IntPtr hBitmap = bitmap.GetHbitmap();
				BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(
							hBitmap,
							IntPtr.Zero,
							Int32Rect.Empty,
							System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
				DeleteObject(hBitmap);
				bitmap.Dispose();
				image.Source = bs;
			}

			return image;
		}

		/// <summary>
		/// Gets the bitmap from assembly specified, and returns the bitmap as
		/// System.Windows.Controls.Image object
		/// </summary>
		/// <param name="assem"></param>
		/// <param name="resName"></param>
		/// <returns></returns>
		public static System.Windows.Controls.Image GetWPFImage(Assembly assem, string resName)
		{
			System.Windows.Controls.Image image = new System.Windows.Controls.Image();
			Stream resStream = assem.GetManifestResourceStream(resName);
			if (resStream != null)
			{
				Bitmap bitmap = new Bitmap(resStream);
				if (bitmap != null)
				{
					IntPtr hBitmap = bitmap.GetHbitmap();
					BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(
					hBitmap,
					IntPtr.Zero,
					Int32Rect.Empty,
					System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
					DeleteObject(hBitmap);
					image.Source = bs;
                }
			}

			return image;
		}

        /// <summary>
        /// Gets the bitmap from type, and returns the bitmap as
        /// System.Windows.Controls.Image object
        /// </summary>
        /// <param name="activityType"></param>
        /// <returns></returns>
        public static System.Windows.Controls.Image GetWPFImage(Type activityType, Autodesk.Gis.Map.Workflow.ComponentModel.MapToolboxCategory category)
        {
            // Unlike the other overloads, this returns null when neither the category image nor
            // the resource is found.
            System.Windows.Controls.Image image = null;
            Bitmap bitmap = null;

            // CategoryImage takes precedence over the path. If it is not a Bitmap, the cast yields
            // null and the path is not tried.
            if (category.CategoryImage != null)
                bitmap = category.CategoryImage as Bitmap;
            else
            {
                Assembly assem = activityType.Assembly;
                // The resource name is prefixed with the text before the first comma of the full
                // assembly name. For "Steps.Lib, …" and path "Resources.Decision.png" it is
                // "Steps.Lib.Resources.Decision.png".
                string[] assemTokens = assem.FullName.Split(',');

                // Get the category image
                Stream resStream = assem.GetManifestResourceStream(
                    assemTokens[0] + "." + category.CategoryImagePath);
                if (resStream != null)
                    bitmap = new Bitmap(resStream);
            }

            if (bitmap != null)
            {
                IntPtr hBitmap = bitmap.GetHbitmap();
                BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                image = new System.Windows.Controls.Image();
                image.Source = bs;
                // Shown at a fixed 24x24. The left margin of -4 shifts it 4 units left and keeps
                // the other margins.
                image.Width = 24;
                image.Height = 24;
                image.Margin = new Thickness(-4, image.Margin.Top,
                                        image.Margin.Right, image.Margin.Bottom);
            }

            return image;
        }

		#endregion Get Imaging.BitmapSource Functions

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DeleteObject(IntPtr hObject);

    }
}
