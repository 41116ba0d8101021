/*
 * Wraps an Office command bar button. Each property keeps a cached value in a field and, while a
 * live ICommandBarButton is connected, also reads from and writes to that button. Connect attaches
 * the COM Click handler and Disconnect removes it. UpdateControlObj replays the cached state
 * through InitButton before the base update runs. Clicks from Office arrive in OnButtonClick and
 * clicks raised in code arrive through DoClick; both call the public Click event under one
 * reentrancy flag and send handler exceptions to the add-in module. PutImage paints an image onto
 * the button either as Picture and Mask objects or by pasting it through the clipboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.MSO
{
	[ToolboxItem(false)]
	[DesignerAttribute("ObroVik.Design.OBDELIXCommandBarButtonDesigner, ObroVik.Design")]
	[DesignTimeVisible(false)]
	[ComVisible(false)]
	public sealed class OBDELIXCommandBarButton : OBDELIXCommandBarControl
	{
		[Description("Occurs when the user clicks the button.")]
		public event OBDELIXClick_EventHandler Click;

		/// <summary>
		/// The live COM button, set by Connect. It is null when ControlObj is not an
		/// ICommandBarButton. Getters read from it only while IsConnected is true.
		/// </summary>
		private ICommandBarButton button = null;

		private int faceId = 0;
		private OBDELIXMsoCommandBarButtonHyperlinkType hyperlinkType = OBDELIXMsoCommandBarButtonHyperlinkType.obdelixMsoCommandBarButtonHyperlinkNone;
		private string shortcutText = "";
		private OBDELIXMsoButtonState state = OBDELIXMsoButtonState.obdelixMsoButtonUp;
		private OBDELIXMsoButtonStyle style = OBDELIXMsoButtonStyle.obdelixMsoButtonCaption;
		private bool builtInFace = true;

		/// <summary>
		/// A value of -1 means no custom image. Otherwise this indexes into ImageList, or into the
		/// add-in module's Images when ImageList is null.
		/// </summary>
		private int image = -1;
		private ImageList imageList = null;
		private Color imageTransparent = Color.Transparent;

		private bool disableStandardAction = false;
		/// <summary>
		/// Set while Click handlers run, so a click that arrives during a handler, through either
		/// entry point, is dropped rather than nested.
		/// </summary>
		private bool inUse = false;

		public OBDELIXCommandBarButton(IContainer container) : base(container)
		{
			InitializeComponent();
		}

		public OBDELIXCommandBarButton() : base()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		}

		[Browsable(true)]
		[DefaultValue(-1)]
		[Description("Returns or sets the bitmap displayed on the button.")]
		[Editor("ObroVik.Design.OBDELIXImageIndexEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[TypeConverter("ObroVik.Design.AdvancedImageIndexConverter, ObroVik.Design")]
		public int Image
		{
			get { return image; }
			set
			{
				try
				{
					// Values below -1 are ignored. Any exception from the live button is
					// swallowed, and the update is lost with it.
					if (value >= -1)
					{
						image = value;
						if (IsConnected)
						{
							PutImage();
							// Raising the width by one and lowering it again leaves the size
							// unchanged, but it calls the live Width setter twice after the new
							// image is painted.
							this.button.Width += 1;
							this.button.Width -= 1;
						}
					}
				}
				catch { }
			}
		}

		[Browsable(true)]
		[Description("Returns or sets the button image color to be transparent when the bitmap is drawn.")]
		public Color ImageTransparentColor
		{
			get { return imageTransparent; }
			set
			{
				imageTransparent = value;
			}
		}

		[Description("An ImageList component providing images for command bar buttons.")]
		[DefaultValue((string)null)]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(true)]
		public System.Windows.Forms.ImageList ImageList
		{
			get { return imageList; }
			set
			{
				imageList = value;
				// Clearing the list also resets the image index, because an index into the removed
				// list no longer applies.
				if (imageList == null)
					Image = -1;
			}
		}

		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Returns or sets the ID number for the face (built-in image) of a command bar button control.")]
		public int FaceID
		{
			get
			{
				return (IsConnected) ? button.FaceId : faceId;
			}
			set
			{
				try
				{
					// Negative IDs are ignored. When connected, the live button is written first;
					// if that write throws, faceId keeps its old value. HyperlinkType, State,
					// Style and BuiltInFace follow the same order: write the live button, then the
					// cache.
					if (value >= 0)
					{
						if (IsConnected)
							button.FaceId = value;
						faceId = value;
					}
				}
				catch { }
			}
		}

		[DefaultValue(false)]
		[Description("For built-in buttons, disables the action specified by the Id property.")]
		[Browsable(true)]
		public bool DisableStandardAction
		{
			get { return disableStandardAction; }
			set { disableStandardAction = value; }
		}

		[DefaultValue(OBDELIXMsoCommandBarButtonHyperlinkType.obdelixMsoCommandBarButtonHyperlinkNone)]
		[Description("Returns or sets the type of hyperlink associated with the command bar button.")]
		[Browsable(true)]
		public OBDELIXMsoCommandBarButtonHyperlinkType HyperlinkType
		{
			get
			{
				return (IsConnected) ? button.HyperlinkType : hyperlinkType;
			}
			set
			{
				try
				{
					if (IsConnected)
						button.HyperlinkType = value;
					hyperlinkType = value;
				}
				catch { }
			}
		}

		[DefaultValue("")]
		[Description("Returns or sets the shortcut key text displayed next to a button control when the button appears on a menu, submenu, or shortcut menu.")]
		[Editor("ObroVik.Design.OBDELIXShortcutEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[Localizable(true)]
		[Browsable(true)]
		public string ShortcutText
		{
			get
			{
				return (IsConnected) ? button.ShortcutText : shortcutText;
			}
			set
			{
				try
				{
					if (value != null)
					{
						// The text is normalized to modifiers followed by the key. If the search
						// finds each modifier, "CTRL+SHIFT+S" first loses CTRL (ctrlparam "Ctrl+",
						// text "+SHIFT+S"), then SHIFT (ctrlparam "Ctrl+Shift+", text "++S").
						// Keeping only letters and digits leaves "S", so the result is
						// "Ctrl+Shift+S". Modifiers always come out in the order Ctrl, Shift, Alt,
						// and only the first match of each is removed.
						shortcutText = value.Trim();
						if (shortcutText != string.Empty)
						{
							int index;
							string ctrlparam = string.Empty;

							index = Globals.IndexOfOBDELIXString(shortcutText, "CTRL");
							if (index >= 0)
							{
								ctrlparam += "Ctrl+";
								shortcutText = shortcutText.Remove(index, 4);
							}

							index = Globals.IndexOfOBDELIXString(shortcutText, "SHIFT");
							if (index >= 0)
							{
								ctrlparam += "Shift+";
								shortcutText = shortcutText.Remove(index, 5);
							}

							index = Globals.IndexOfOBDELIXString(shortcutText, "ALT");
							if (index >= 0)
							{
								ctrlparam += "Alt+";
								shortcutText = shortcutText.Remove(index, 3);
							}

							shortcutText = Globals.ToUpperOBDELIXString(shortcutText);

							for (int i = 0; i < shortcutText.Length; i++)
							{
								if (Char.IsLetterOrDigit(shortcutText[i]))
									ctrlparam += shortcutText[i];
							}
							shortcutText = ctrlparam;
						}
					}
					else
						shortcutText = string.Empty;

					if (IsConnected)
						button.ShortcutText = shortcutText;
				}
				catch { }
			}
		}

		/// <summary>
		/// Returns the normalized cached text and never reads the live button.
		/// </summary>
		internal string _ShortcutText
		{
			get
			{
				return shortcutText;
			}
		}

		[DefaultValue(OBDELIXMsoButtonState.obdelixMsoButtonUp)]
		[Description("Returns or sets the state of the command bar button control.")]
		[Browsable(true)]
		public OBDELIXMsoButtonState State
		{
			get
			{
				return (IsConnected) ? button.State : state;
			}
			set
			{
				try
				{
					if (IsConnected)
						button.State = value;
					state = value;
				}
				catch { }
			}
		}

		[DefaultValue(true)]
		[Description("Enables or disables the control.")]
		[Browsable(true)]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				try
				{
					if (IsConnected)
					{
						ICommandBarControl barControl = this.ControlObj as ICommandBarControl;
						// The live write and the width nudge are skipped when the state already
						// matches. The enabled field is updated either way, unless the live write
						// throws.
						if (barControl.Enabled != value)
						{
							barControl.Enabled = value;
							barControl.Width += 1;
							barControl.Width -= 1;
						}
					}
					enabled = value;
				}
				catch { }
			}
		}

		[DefaultValue(OBDELIXMsoButtonStyle.obdelixMsoButtonCaption)]
		[Description("Returns or sets the way the command bar button control is displayed.")]
		[Browsable(true)]
		public OBDELIXMsoButtonStyle Style
		{
			get
			{
				return (IsConnected) ? button.Style : style;
			}
			set
			{
				try
				{
					if (IsConnected)
						button.Style = value;
					style = value;
				}
				catch { }
			}
		}

		[DefaultValue(true)]
		[Browsable(false)]
		public bool BuiltInFace
		{
			get
			{
				return (IsConnected) ? button.BuiltInFace : builtInFace;
			}
			set
			{
				try
				{
					if (IsConnected)
						button.BuiltInFace = value;
					builtInFace = value;
				}
				catch { }
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public override object ControlObj
		{
			get { return button; }
			// Assigning ControlObj reconnects, and Connect detaches from any previous button
			// first.
			set { Connect(value); }
		}

		internal void DoClick()
		{
			// Raises Click from code. Unlike OnButtonClick, it has no tag check and no handled
			// flag.
			if (Click != null && !inUse)
			{
				inUse = true;
				try
				{
					this.Click(this);
				}
				catch (Exception e)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
				}
				finally
				{
					inUse = false;
				}
			}
		}

		private void OnButtonClick(ICommandBarButton button, ref bool handled)
		{
			handled = false;
			// Handlers run only for the button whose Tag equals this control's tag. handled is set
			// to DisableStandardAction before they run, so it is reported even if a handler
			// throws.
			if (Click != null && button.Tag == _ControlTag && !inUse)
			{
				inUse = true;
				handled = DisableStandardAction;
				try
				{
					this.Click(this);
				}
				catch (Exception e)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(e));
				}
				finally
				{
					inUse = false;
				}
			}
			// The event's button reference is released on every call, whether or not its tag
			// matches.
			Globals.ReleaseComObject(button);
		}

		protected override void Connect(object button)
		{
			// Detaching first keeps a single Click subscription per live button.
			if (this.button != null)
				Disconnect();

			base.Connect(button);

			this.button = button as ICommandBarButton;

			if (this.button != null)
			{
				try
				{
					this.button.Click += new _CommandBarButtonEvents_ClickEventHandler(this.OnButtonClick);
				}
				catch { }
			}
		}

		protected override void Disconnect()
		{
			// When the control is not connected, nothing is unhooked and base.Disconnect is not
			// called.
			if (isConnectedControl)
			{
				if (button != null)
				{
					try
					{
						button.Click -= new _CommandBarButtonEvents_ClickEventHandler(this.OnButtonClick);
					}
					catch { }
				}
				base.Disconnect();
			}
		}

		protected override OBDELIXBaseControlCollection GetSubCollection()
		{
			return null;
		}

		protected override object GetSupportedTypeControl()
		{
			return MsoControlType.msoControlButton;
		}

		public override void UpdateControlObj(OBDELIXAddinModule addinModule)
		{
			// InitButton pushes the cached values to the live button before the base update runs.
			if (IsConnected)
				InitButton();
			base.UpdateControlObj(addinModule);
		}

		private void PutImage()
		{
			// A nonzero faceId takes precedence, so a custom image is painted only when FaceID is
			// 0. Example of clamping: with 5 images, index 7 is reset to 4 through the Image
			// property. With an empty list, the index becomes -1 and the method returns at the
			// next check.
			if (this.AddinModule != null && this.image != -1 && faceId == 0)
			{
				if (this.ImageList == null)
				{
					if (this.AddinModule.Images == null)
						return;
					if (this.image > this.AddinModule.Images.Images.Count - 1)
						this.Image = this.AddinModule.Images.Images.Count - 1;
				}
				else
				{
					if (this.image > this.ImageList.Images.Count - 1)
						this.Image = this.ImageList.Images.Count - 1;
				}

				if (this.image < 0)
					return;

				IntPtr iWindow = IntPtr.Zero;
				object pict = null;
				bool copy = true;
				try
				{
					// Reading Picture through late binding acts as a probe. If the read throws,
					// copy becomes false and the clipboard path with PasteFace is used instead.
					// Whatever was read is released at once.
					pict = button.GetType().InvokeMember("Picture"
						, BindingFlags.GetProperty
						, null, button, null);
				}
				catch
				{
					copy = false;
				}
				finally
				{
					if (pict != null)
						Globals.ReleaseComObject(pict);
				}
				int barProtection = -1;
				try
				{
					try
					{
						try
						{
							// The bar's protection is saved and then cleared before the face is
							// changed. The finally block restores it only if this read succeeded,
							// since barProtection otherwise stays -1.
							barProtection = (int)button.Parent.Protection;
							button.Parent.Protection = OBDELIXMsoBarProtection.obdelixMsoBarNoProtection;
						}
						catch { }
						if (copy)
						{
							Bitmap bmp = null;
							IntPtr hbmp = IntPtr.Zero;
							IntPtr hdc = IntPtr.Zero;
							IntPtr hcdc = IntPtr.Zero;

							IntPtr hOldBmp = IntPtr.Zero;
							IntPtr hBmpOld = IntPtr.Zero;
							IntPtr hBmpMask = IntPtr.Zero;

							IntPtr hOldBmpMask = IntPtr.Zero;
							IntPtr hCDCMask = IntPtr.Zero;

							IntPtr hbMask = IntPtr.Zero;
							IntPtr hcdcMask = IntPtr.Zero;
							IntPtr holdcdcMask = IntPtr.Zero;

							// Two HBITMAPs are made from the same image: hbmp is drawn from, and
							// hbMask is later passed unchanged as the Picture.
							if (this.ImageList == null)
							{
								hbmp = ((Bitmap)this.AddinModule.Images.Images[this.image]).GetHbitmap();
								hbMask = ((Bitmap)this.AddinModule.Images.Images[this.image]).GetHbitmap();
							}
							else
							{
								hbmp = ((Bitmap)this.ImageList.Images[this.image]).GetHbitmap();
								hbMask = ((Bitmap)this.ImageList.Images[this.image]).GetHbitmap();
							}
							hdc = Win32.GetDC(iWindow);
							hcdc = Win32.CreateCompatibleDC(hdc);
							holdcdcMask = Win32.CreateCompatibleDC(hdc);

							hBmpOld = Win32.CreateCompatibleBitmap(hdc, 16, 16);
							hBmpMask = Win32.CreateCompatibleBitmap(hdc, 16, 16);

							hOldBmp = Win32.SelectObject(hcdc, hBmpOld);
							hOldBmpMask = Win32.SelectObject(holdcdcMask, hBmpMask);

							hcdcMask = Win32.CreateCompatibleDC(hdc);
							hCDCMask = Win32.SelectObject(hcdcMask, hbmp);

							// All drawing covers only the top-left 16×16 pixels. The first
							// TransparentBlt draws the image into hcdc, skipping
							// ImageTransparentColor pixels, and BitBlt derives hBmpMask from that
							// result. The old background colour is then put back.
							int clr = Win32.SetBkColor(hcdcMask, ColorTranslator.ToWin32(ImageTransparentColor));
							Win32.TransparentBlt(hcdc, 0, 0, 16, 16, hcdcMask, 0, 0, 16, 16, (uint)ColorTranslator.ToWin32(ImageTransparentColor));

							Win32.BitBlt(holdcdcMask, 0, 0, 16, 16, hcdc, 0, 0, 0x00330008u);

							Win32.SetBkColor(hcdcMask, clr);

							Win32.RECT rect = new Win32.RECT();
							Win32.SetRect(ref rect, 0, 0, 16, 16);
							// hcdc is refilled with white, redrawn, and combined with hBmpMask.
							// The result, held in hBmpOld, becomes the Mask picture below.
							Win32.FillRect(hcdc, ref rect, Win32.CreateSolidBrush(0x00FFFFFFu));

							Win32.TransparentBlt(hcdc, 0, 0, 16, 16, hcdcMask, 0, 0, 16, 16, (uint)ColorTranslator.ToWin32(ImageTransparentColor));
							Win32.BitBlt(hcdc, 0, 0, 16, 16, holdcdcMask, 0, 0, 0x008800C6u);

							IPictureDisp disp = null;
							Win32.PICTDESC pict1 = new Win32.PICTDESC();
							pict1.cbSizeOfStruct = 20;
							pict1.picType = 1;
							pict1.handle1 = hbMask.ToInt32();
							pict1.handle2 = IntPtr.Zero.ToInt32();
							pict1.handle3 = IntPtr.Zero.ToInt32();
							Guid guid = typeof(IPictureDisp).GUID;

							// The picture is created with fOwn set to false, so it does not take
							// ownership of the bitmap. That is why hbMask is deleted here once a
							// picture exists.
							Win32.OleCreatePictureIndirect(ref pict1, ref guid, false, ref disp);

							if (disp != null)
							{
								try
								{
									button.Picture = disp;
								}
								catch { }
								Win32.DeleteObject(hbMask);
							}

							// The composed bitmap is copied into a new HBITMAP, and the same
							// PICTDESC is reused to build the Mask picture from it.
							bmp = (Bitmap)Bitmap.FromHbitmap(hBmpOld);
							hbMask = bmp.GetHbitmap();
							pict1.handle1 = hbMask.ToInt32();

							disp = null;
							Win32.OleCreatePictureIndirect(ref pict1, ref guid, false, ref disp);

							if (disp != null)
							{
								try
								{
									button.Mask = disp;
								}
								catch { }
								Win32.DeleteObject(hbMask);
							}
							iWindow = IntPtr.Zero;

							Win32.SelectObject(hcdcMask, hCDCMask);
							Win32.SelectObject(hcdc, hOldBmp);
							Win32.SelectObject(hcdc, hOldBmpMask);

							Win32.DeleteDC(hcdcMask);
							Win32.DeleteDC(hcdc);
							Win32.DeleteDC(holdcdcMask);

							Win32.DeleteObject(hBmpOld);
							Win32.DeleteObject(hBmpMask);
							Win32.DeleteObject(hbmp);

							Win32.ReleaseDC(IntPtr.Zero, hdc);

							bmp.Dispose();
						}
						else
						{
							// Only text content on the clipboard is saved and then restored in the
							// finally block. The pasted bitmap replaces anything else that was
							// there.
							string sStr = string.Empty;
							try
							{
								if (Clipboard.GetDataObject().GetDataPresent("System.String", true))
									sStr = (string)Clipboard.GetDataObject().GetData("System.String", true);
							}
							catch { }

							try
							{
								IntPtr hbmp = IntPtr.Zero;
								IntPtr hdc = IntPtr.Zero;
								IntPtr holdbmp = IntPtr.Zero;
								IntPtr hcdc = IntPtr.Zero;
								IntPtr hBmpOld = IntPtr.Zero;
								IntPtr holdbmpOld = IntPtr.Zero;

								if (this.ImageList == null)
								{
									hbmp = ((Bitmap)this.AddinModule.Images.Images[this.image]).GetHbitmap();
								}
								else
								{
									hbmp = ((Bitmap)this.ImageList.Images[this.image]).GetHbitmap();
								}
								hdc = Win32.GetDC(iWindow);
								hcdc = Win32.CreateCompatibleDC(hdc);
								holdbmp = Win32.SelectObject(hcdc, hbmp);

								IntPtr hcdcOld = Win32.CreateCompatibleDC(hdc);
								hBmpOld = Win32.CreateCompatibleBitmap(hdc, 16, 16);
								holdbmpOld = Win32.SelectObject(hcdcOld, hBmpOld);

								Win32.RECT rect = new Win32.RECT();
								Win32.SetRect(ref rect, 0, 0, 16, 16);
								// The image is drawn over a system-colour background, so pixels in
								// ImageTransparentColor show that colour in the pasted face.
								Win32.FillRect(hcdcOld, ref rect, Win32.GetSysColorBrush(15u));

								Win32.TransparentBlt(hcdcOld, 0, 0, 16, 16, hcdc, 0, 0, 16, 16, (uint)ColorTranslator.ToWin32(ImageTransparentColor));

								Win32.OpenClipboard(0);
								Win32.EmptyClipboard();
								// Clipboard format 2 is a bitmap handle. Once SetClipboardData
								// succeeds, the clipboard owns hBmpOld, and it is not deleted here.
								bool clipboardOwnsBitmap = Win32.SetClipboardData(2u, hBmpOld) != IntPtr.Zero;
								Win32.CloseClipboard();
								iWindow = IntPtr.Zero;

								Win32.SelectObject(hcdcOld, holdbmpOld);
								Win32.SelectObject(hcdc, holdbmp);

								Win32.DeleteDC(hcdcOld);
								Win32.DeleteDC(hcdc);

								Win32.ReleaseDC(IntPtr.Zero, hdc);

								if (!clipboardOwnsBitmap)
									Win32.DeleteObject(hBmpOld);
								Win32.DeleteObject(hbmp);


								try
								{
									// PasteFace takes the bitmap that was just placed on the
									// clipboard, and any failure is ignored.
									button.PasteFace();
								}
								catch { }
							}
							finally
							{
								try { Clipboard.SetDataObject(sStr, true); }
								catch { }
							}
						}
					}
					catch (Exception ex)
					{
						// Drawing and COM errors are sent to the add-in module instead of
						// propagating.
						this.AddinModule.DoError(this, ex);
					}
				}
				finally
				{
					if (barProtection != -1)
					{
						try
						{
							button.Parent.Protection = (OBDELIXMsoBarProtection)barProtection;
						}
						catch { }
					}
				}
			}
		}

		private void InitButton()
		{
			// faceId and the shortcut are replayed only when they are not at their defaults.
			// State, Style and HyperlinkType are always written. PutImage runs last, so a face ID
			// set above suppresses the custom image.
			if (this.faceId != 0)
				this.FaceID = this.faceId;
			if (this.shortcutText != string.Empty)
				this.ShortcutText = this.shortcutText;
			this.State = this.state;
			this.Style = this.style;
			this.HyperlinkType = this.hyperlinkType;
			PutImage();
		}

		protected override bool UpdateProperties(string regKey, bool forceUpdate)
		{

			bool result = base.UpdateProperties(regKey, forceUpdate);

			return result;
		}
	}
}
