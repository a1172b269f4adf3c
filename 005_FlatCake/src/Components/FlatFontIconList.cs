/*
 * Renders font glyphs into bitmaps of one fixed size and keeps them in an ImageList under keys the
 * caller gives. Each Add records the glyph text and key. It then draws the glyph with one shared
 * FlatIcon in the current fore and back colours and copies the result onto an image-sized bitmap
 * at the chosen alignment. A handler on the global FlatOptions Changed event takes new colours
 * from the theme and rebuilds every image from the recorded list, but only while
 * FollowUserInterfaceColor is true. Dispose must be called to drop that handler and the drawing
 * resources.
 */
namespace FlatCake.Components
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	using FlatCake.Colors;
	using FlatCake.Controls;

	/// <summary>
	/// Images to be used with Font icons
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why")]
	public class FlatFontIconList : IDisposable
	{
		/// <summary>
		/// Structure contains Icon code and key.
		/// </summary>
		private readonly struct IconCodeKey
		{
			/// <summary>
			/// Contruct a new IconCodeKey
			/// </summary>
			/// <param name="code">String representing Icon code</param>
			/// <param name="key">Unique key for icon</param>
			public IconCodeKey(string code, string key)
			{
				Code = code;
				Key = key;
			}

			/// <summary>
			/// Gets string containing icon.  This value is unique
			/// </summary>
			public string Code { get; }

			/// <summary>
			/// Gets key of icon.  Used to construct image name.  This value is unique
			/// </summary>
			public string Key { get; }
		}

		/// <summary>
		/// Image list used to hold images created by flaticon glyph
		/// </summary>
		private readonly ImageList _imageList;

		/// <summary>
		/// FlatIcon control used to draw icon on the image
		/// </summary>
		private readonly FlatIcon _flatIcon;

		/// <summary>
		/// List of IconCodeKeys.  Used to re-draw images when color changes
		/// </summary>
		private readonly List<IconCodeKey> _icons;

		// To detect redundant calls
		private bool _disposedValue;

		/// <summary>
		/// BackColor when images are drawn.  FollowUserInterfaceColor must be false to work.
		/// </summary>
		private Color _backColor;

		/// <summary>
		/// ForeColor when images are drawn.  FollowUserInterfaceColor must be false to work.
		/// </summary>
		private Color _foreColor;

		/// <summary>
		/// Contruct a new Images object.
		/// Creates an image list with a uniform size width and height.
		/// </summary>
		/// <param name="width">Width of icon images. Icon will be drawn in the center of image</param>
		/// <param name="height">Height of icon images.  Icon will be drawn in the center of image</param>
		public FlatFontIconList(int width, int height)
			: this(width, height, width, height)
		{
		}

		/// <summary>
		/// Contruct a new Images object
		/// </summary>
		/// <param name="imageWidth">Width of icon images. Icon will be drawn in the center of image</param>
		/// <param name="imageHeight">Height of icon images.  Icon will be drawn in the center of image</param>
		/// <param name="iconWidth">Width of icon drawn on image.</param>
		/// <param name="iconHeight">Height of icon drawn on Image.  Icon will have square aspect ratio.</param>
		public FlatFontIconList(int imageWidth, int imageHeight, int iconWidth, int iconHeight)
		{
			// The glyph gets the smaller of the two icon dimensions, so it stays square: iconWidth
			// 20 and iconHeight 16 give an IconSize of 16.
			_flatIcon = new FlatIcon
			{
				IconSize = Math.Min(iconWidth, iconHeight)
			};
			_icons = new List<IconCodeKey>();
			_imageList = new ImageList
			{
				ImageSize = new Size(imageWidth, imageHeight)
			};

			_backColor = Color.Empty;
			_foreColor = Color.Empty;
			// Set before UpdateColors below, so the constructor takes its colours from the current
			// theme and the Empty values above are overwritten at once.
			FollowUserInterfaceColor = true;
			HorizontalAlignment = HorizontalAlignment.Center;
			VerticalAlignment = VerticalAlignment.Center;

			// The event source is global and holds a reference to this object through the handler;
			// only Dispose removes it.
			FlatOptions.Options.Changed += this.FlatCake_Changed;

			// _icons is still empty here, so the redraw inside only clears the image list.
			UpdateColors();
		}

		/// <summary>
		/// Called when FlatCake colors change
		/// </summary>
		/// <param name="sender">Object raising event</param>
		/// <param name="e">Event args</param>
		private void FlatCake_Changed(object? sender, EventArgs e)
		{
			UpdateColors();
		}

		/// <summary>
		/// Called to update foreground and background colors of images.
		/// </summary>
		private void UpdateColors()
		{
			// With following turned off, theme changes leave both the colours and the existing
			// images as they are.
			if (!FollowUserInterfaceColor) return;

			_backColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
			CheckBoxColors colors = FlatLabelColor.GetColors(PaintState.Normal);
			_foreColor = colors.ForeColor;

			// Every image is rebuilt, not recoloured, because a drawn bitmap keeps the colours it
			// was drawn with.
			RedrawIcons();
		}

		/// <summary>
		/// FlatFontIconList dispose method.
		/// </summary>
		/// <param name="disposing">Value == true if from Dispose call</param>
		private void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					// Unhooking drops the global event's reference to this object, so later theme
					// changes no longer call into the disposed image list.
					FlatOptions.Options.Changed -= this.FlatCake_Changed;
					_flatIcon.Dispose();
					_imageList.Dispose();
				}

				// Set whatever the value of disposing, so a second call does nothing.
				_disposedValue = true;
			}
		}

		/// <summary>
		/// Dispose method.  Disposes device resources owned by this object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets or sets the background color of icons.
		/// Will reset <see cref="FollowUserInterfaceColor"/> property to false.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return _backColor;
			}

			set
			{
				// The setter only stores the value: images already in the list keep their old
				// colours, the new colour is used by later Add calls, and theme changes no longer
				// replace it.
				FollowUserInterfaceColor = false;
				_backColor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether <see cref="ForeColor"/> and <see cref="BackColor"/>
		/// properties should follow the FlatCake ForeColor and BackColor properties.
		/// Set to <see langword="false"/> when the <see cref="ForeColor"/> or <see cref="BackColor"/>
		/// properties are set.
		/// </summary>
		public bool FollowUserInterfaceColor { get; set; }

		/// <summary>
		/// Gets or sets the foreground color of icons.
		/// Will reset <see cref="FollowUserInterfaceColor"/> property to false.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}

			set
			{
				FollowUserInterfaceColor = false;
				_foreColor = value;
			}
		}

		/// <summary>
		/// Gets or sets icon horizontal alignment within image.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment { get; set; }

		/// <summary>
		/// Gets the image list used to hold images.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
		}

		/// <summary>
		/// Gets or sets icon vertical alignment within image.
		/// </summary>
		public VerticalAlignment VerticalAlignment { get; set; }

		/// <summary>
		/// Add a icon to the list.
		/// Image list will automaticall detect change in icon color.
		/// </summary>
		/// <param name="iconText">String to be printed using font resource.</param>
		/// <param name="key">Key to retrieve image from ImageList</param>
		public void Add(string iconText, string key)
		{
			// Code and key are recorded so RedrawIcons can draw the same glyph again after a theme
			// change; the order of this list is the order in which images are re-added.
			_icons.Add(new IconCodeKey(iconText, key));

			AddInternal(iconText, key);
		}

		/// <summary>
		/// Add a icon to the list.  No keeping a list of icons.
		/// </summary>
		/// <param name="iconText">String to be printed using font resource.</param>
		/// <param name="key">Key to retrieve image from ImageList</param>
		private void AddInternal(string iconText, string key)
		{
			// The shared FlatIcon is reused for every glyph; its Width and Height after Text is
			// set give the size of the first bitmap.
			_flatIcon.Text = iconText;

			using Bitmap bmp = new(_flatIcon.Width, _flatIcon.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				_flatIcon.DrawIcon(g, _foreColor, _backColor);

				// Sized to ImageSize, so every image in the list has the same dimensions whatever
				// the glyph size.
				Bitmap bmpNew = new(_imageList.ImageSize.Width, _imageList.ImageSize.Height);
				int x = 0;
				int y = 0;
				// dx and dy are the spare room around the glyph; when either is zero or negative
				// the offset stays 0 and a larger glyph is cut off at the right or bottom edge.
				int dx = _imageList.ImageSize.Width - bmp.Width;
				int dy = _imageList.ImageSize.Height - bmp.Height;

				if (dx > 0)
				{
					switch (HorizontalAlignment)
					{
						case HorizontalAlignment.Left:
							break;

						case HorizontalAlignment.Right:
							x = dx;
							break;

						// Half the spare room less one pixel: image width 24 and glyph width 16
						// give dx 8 and x 3.
						case HorizontalAlignment.Center:
							x = (dx / 2) - 1;
							break;
					}
				}

				if (dy > 0)
				{
					switch (VerticalAlignment)
					{
						// Top has no case and keeps y at 0, as Left does for x.
						case VerticalAlignment.Center:
							y = (dy / 2) - 1;
							break;

						case VerticalAlignment.Bottom:
							y = dy;
							break;
					}
				}

				using Graphics gNew = Graphics.FromImage(bmpNew);
				gNew.DrawImage(bmp, x, y);
				// The list keeps bmpNew under the given key; the glyph bitmap is disposed when the
				// method returns.
				_imageList.Images.Add(key, bmpNew);
			}
		}

		/// <summary>
		/// Re-Draw images when FlatCake color mode, or tool tip foreground or background color changes
		/// </summary>
		private void RedrawIcons()
		{
			// Clearing first and re-adding in list order puts each image back at the index it had
			// after the original Add calls.
			_imageList.Images.Clear();

			for (int i = 0; i < _icons.Count; i++)
			{
				IconCodeKey iconCodeKey = _icons[i];
				AddInternal(iconCodeKey.Code, iconCodeKey.Key);
			}
		}
	}
}
