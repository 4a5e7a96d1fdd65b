/*
 * A WinForms control that shows a remote desktop over an RFB session and forwards local mouse and
 * keyboard input to it. A timer drives the session: it connects once, then reads and processes
 * server events on each tick. The session draws through the IFrameBuffer members into an
 * off-screen bitmap. EndUpdate copies each finished region to the screen, and OnPaint repaints
 * from the same bitmap. Input handlers turn events into keysyms or a button mask and send them
 * only while the session is operational. VncSessionSettings and Socket should be set before
 * StartCommunications, because InitializeServerSession reads the settings.
 */
namespace RallaVik.Vnc.Windows.Forms {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Media;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using RallaVik.Data;
    using RallaVik.Common;
    using RallaVik.Vnc.Protocol;

	public class VncControl : UserControl, IFrameBuffer, IDisposable {
		readonly SolidBrush brush = new SolidBrush(Color.Black);
		RfbSession session;
		VncSessionSettings sessionSettings;
		/// <summary>
		/// Rectangle of the update between StartUpdate and EndUpdate; null outside that pair.
		/// </summary>
		IVncDisplayMessage updateRectangle;
		/// <summary>
		/// Off-screen copy of the remote framebuffer. It is null until InitializeServerSession runs
		/// and again after a new socket is assigned; OnPaint falls back to the base paint while it
		/// is null.
		/// </summary>
		Bitmap bitmap;
		Graphics bitmapGraphics;
		/// <summary>
		/// Once true, a tick that finds the session disconnected no longer calls Connect, so a
		/// dropped connection is not retried automatically.
		/// </summary>
		bool hasBeenConnected;
		RemoteCommand remoteCommand;
		/// <summary>
		/// Cached screen Graphics for drawing outside Paint; created lazily by the Graphics
		/// property.
		/// </summary>
		Graphics graphics;
		System.Windows.Forms.Timer timer;
		BackgroundWorker startScriptWorker;
		IContainer components;

		public VncControl() {
			this.InitializeComponent();
			if (!this.DesignMode) {
				this.session = new RfbSession(this);
				this.remoteCommand = new RemoteCommand();
				// Replaces the designer's 50 ms interval with the session's own update rate.
				this.timer.Interval = this.session.FrameBufferUpdateRate;
				// Opaque stops the background from being erased before OnPaint, so OnPaint must
				// cover the clip area itself. ResizeRedraw invalidates the whole control on
				// resize.
				this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Socket Socket {
			get { return this.session.Socket; }
			set {
				this.session.Socket = value;
				// An already connected socket marks the control as connected, so the timer never
				// calls Connect. An unconnected one leaves Connect to the first tick.
				this.hasBeenConnected = this.session.Socket.Connected;
				// The old bitmap may have the wrong size for the new server;
				// InitializeServerSession builds a fresh one.
				this.DisposeBitmap();
			}
		}

		Graphics Graphics {
			get {
				// Created once and kept for the control's life; EndUpdate draws through it outside
				// any Paint event.
				if (this.graphics == null) this.graphics = this.CreateGraphics();
				return this.graphics;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VncSessionSettings VncSessionSettings {
			get {
				return this.sessionSettings;
			}
			set {
				this.sessionSettings = value;
				this.remoteCommand.HostNameAndPort = this.sessionSettings.Host;
				this.remoteCommand.Script = this.sessionSettings.StartScript;
				// The setter dereferences value and the session, so it needs a non-null value and
				// a control built outside design mode.
				this.remoteCommand.CommandShell = string.Empty;
				// The server and user the connection form logged on with, for the session's desktop
				// messages; set before the socket, since a new destination drops a connected socket.
				this.session.ConnectionString = this.sessionSettings.Host;
				this.session.UserName = this.sessionSettings.User;
			}
		}

		string UserName {
			get {
				return this.sessionSettings.User;
			}
		}

		string Password {
			get {
				return this.sessionSettings.Password;
			}
		}

		public void StartCommunications() {
			this.timer.Start();
		}

		bool IsSessionOperational {
			// False after Dispose, because Dispose sets session to null; every input handler
			// checks this before sending.
			get { return this.session != null && this.session.IsOperational; }
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (this.bitmap != null && !this.DesignMode) {
				// Source and destination use the same rectangle because the bitmap is drawn 1:1 at
				// the control's origin, which InitializeServerSession sets to the framebuffer
				// size.
				e.Graphics.DrawImage(this.bitmap, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
			} else {
				base.OnPaint(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			if (!this.DesignMode) {
				if (this.IsSessionOperational) {
					this.session.SendMousePosition(e.X, e.Y, this.GetButtonMask(e));
				}
				// Taking focus on hover lets key events reach this control without a click.
				if (!this.Focused) this.Focus();
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			if (!this.DesignMode && this.IsSessionOperational) {
				this.session.SendMousePosition(e.X, e.Y, this.GetButtonMask(e));
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			if (!this.DesignMode && this.IsSessionOperational) {
				// The released button is sent as up; buttons still held stay down.
				this.session.SendMousePosition(e.X, e.Y, this.GetButtonMask(new MouseEventArgs(Control.MouseButtons & ~e.Button, 0, e.X, e.Y, 0)));
			}
			base.OnMouseUp(e);
		}

		protected override bool ProcessDialogKey(Keys keyData) {
			if (!this.DesignMode && this.IsSessionOperational) {
				var keySym = this.GetKeySymbol(keyData);
				// keyData still carries modifier flags, so Shift+Left matches no case and falls
				// through to the base handler. A matched key is consumed here and only its press
				// is sent; its release comes through OnKeyUp.
				if (keySym != default(Keysym)) {
					this.session.SendKey(true, keySym);
					return true;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			if (!this.DesignMode && this.IsSessionOperational) {
				var keySym = this.GetKeySymbol(e.KeyCode);
				if (keySym != default(Keysym)) {
					this.session.SendKey(true, keySym);
                    // Only the press is sent here; OnKeyUp maps the same key codes and sends the
                    // release.
                    e.Handled = true;
				}
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Printable characters arrive here rather than in OnKeyDown, which only maps non-character
		/// keys. A press and a release are sent for them, since OnKeyUp does not map them.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e) {
			if (!this.DesignMode && this.IsSessionOperational) {
				var keySym = this.GetKeySymbol(e);
				if (keySym != default(Keysym)) {
					this.session.SendKey(true, keySym);
					this.session.SendKey(false, keySym);
					e.Handled = true;
				}
			}
			base.OnKeyPress(e);
		}

		protected override void OnKeyUp(KeyEventArgs e) {
			if (!this.DesignMode && this.IsSessionOperational) {
				var keySym = this.GetKeySymbol(e.KeyCode);
				if (keySym != default(Keysym)) {
					this.session.SendKey(false, keySym);
					e.Handled = true;
				}
			}
			base.OnKeyUp(e);
		}

		Keysym GetKeySymbol(KeyPressEventArgs e) {
			switch (e.KeyChar) {
				// Control characters 1 to 26 are what Ctrl plus a letter produces. They map to the
				// lowercase letter, so Ctrl+C sends Control_L down (OnKeyDown), c down and up
				// (here), then Control_L up (OnKeyUp).
				case '\x1': return Keysym.XK_A;
				case '\x2': return Keysym.XK_B;
				case '\x3': return Keysym.XK_C;
				case '\x4': return Keysym.XK_D;
				case '\x5': return Keysym.XK_E;
				case '\x6': return Keysym.XK_F;
				case '\x7': return Keysym.XK_G;
				case '\b': return Keysym.XK_BackSpace;
				case '\t': return Keysym.XK_Tab;
				// Code 10 is the Ctrl+J character and maps to the J keysym.
				case '\n': return Keysym.XK_J;
				case '\xb': return Keysym.XK_K;
				case '\xc': return Keysym.XK_L;
				case '\r': return Keysym.XK_Return;
				case '\xe': return Keysym.XK_N;
				case '\xf': return Keysym.XK_O;
				case '\x10': return Keysym.XK_P;
				case '\x11': return Keysym.XK_Q;
				case '\x12': return Keysym.XK_R;
				case '\x13': return Keysym.XK_S;
				case '\x14': return Keysym.XK_T;
				case '\x15': return Keysym.XK_U;
				case '\x16': return Keysym.XK_V;
				case '\x17': return Keysym.XK_W;
				case '\x18': return Keysym.XK_X;
				case '\x19': return Keysym.XK_Y;
				case '\x1a': return Keysym.XK_Z;
				case ' ': return Keysym.XK_space;
				case '!': return Keysym.XK_exclam;
				// double quote '"'
				case '"': return Keysym.XK_quotedbl;
				// number sign '#'
				case '#': return Keysym.XK_numbersign;
				// dollar '$'
				case '$': return Keysym.XK_dollar;
				// percent '%'
				case '%': return Keysym.XK_percent;
				// ampersand '&'
				case '&': return Keysym.XK_ampersand;
				// single quote '
				case '\'': return Keysym.XK_apostrophe;
				// left parenthesis '('
				case '(': return Keysym.XK_parenleft;
				// right parenthesis ')'
				case ')': return Keysym.XK_parenright;
				// asterisk '*'
				case '*': return Keysym.XK_asterisk;
				// plus '+'
				case '+': return Keysym.XK_plus;
				// comma ','
				case ',': return Keysym.XK_comma;
				// minus '-'
				case '-': return Keysym.XK_minus;
				// period, dot '.'
				case '.': return Keysym.XK_period;
				// slash '/'
				case '/': return Keysym.XK_slash;
				case '0': return Keysym.XK_0;
				case '1': return Keysym.XK_1;
				case '2': return Keysym.XK_2;
				case '3': return Keysym.XK_3;
				case '4': return Keysym.XK_4;
				case '5': return Keysym.XK_5;
				case '6': return Keysym.XK_6;
				case '7': return Keysym.XK_7;
				case '8': return Keysym.XK_8;
				case '9': return Keysym.XK_9;
				// colon ':'
				case ':': return Keysym.XK_colon;
				// semicolon ';'
				case ';': return Keysym.XK_semicolon;
				// less than '<'
				case '<': return Keysym.XK_less;
				// equal '='
				case '=': return Keysym.XK_equal;
				// greater than '>'
				case '>': return Keysym.XK_greater;
				// question '?'
				case '?': return Keysym.XK_question;
				// commercial at '@'
				case '@': return Keysym.XK_at;
				case 'A': return Keysym.XK_Capital_A;
				case 'B': return Keysym.XK_Capital_B;
				case 'C': return Keysym.XK_Capital_C;
				case 'D': return Keysym.XK_Capital_D;
				case 'E': return Keysym.XK_Capital_E;
				case 'F': return Keysym.XK_Capital_F;
				case 'G': return Keysym.XK_Capital_G;
				case 'H': return Keysym.XK_Capital_H;
				case 'I': return Keysym.XK_Capital_I;
				case 'J': return Keysym.XK_Capital_J;
				case 'K': return Keysym.XK_Capital_K;
				case 'L': return Keysym.XK_Capital_L;
				case 'M': return Keysym.XK_Capital_M;
				case 'N': return Keysym.XK_Capital_N;
				case 'O': return Keysym.XK_Capital_O;
				case 'P': return Keysym.XK_Capital_P;
				case 'Q': return Keysym.XK_Capital_Q;
				case 'R': return Keysym.XK_Capital_R;
				case 'S': return Keysym.XK_Capital_S;
				case 'T': return Keysym.XK_Capital_T;
				case 'U': return Keysym.XK_Capital_U;
				case 'V': return Keysym.XK_Capital_V;
				case 'W': return Keysym.XK_Capital_W;
				case 'X': return Keysym.XK_Capital_X;
				case 'Y': return Keysym.XK_Capital_Y;
				case 'Z': return Keysym.XK_Capital_Z;
				// left square bracket '['
				case '[': return Keysym.XK_bracketleft;
				// backslash '\'
				case '\\': return Keysym.XK_backslash;
				// right square bracket ']'
				case ']': return Keysym.XK_bracketright;
				// asciicircum '^'
				case '^': return Keysym.XK_asciicircum;
				// underscore '_'
				case '_': return Keysym.XK_underscore;
				// grave '`'
				case '`': return Keysym.XK_grave;
				case 'a': return Keysym.XK_a;
				case 'b': return Keysym.XK_b;
				case 'c': return Keysym.XK_c;
				case 'd': return Keysym.XK_d;
				case 'e': return Keysym.XK_e;
				case 'f': return Keysym.XK_f;
				case 'g': return Keysym.XK_g;
				case 'h': return Keysym.XK_h;
				case 'i': return Keysym.XK_i;
				case 'j': return Keysym.XK_j;
				case 'k': return Keysym.XK_k;
				case 'l': return Keysym.XK_l;
				case 'm': return Keysym.XK_m;
				case 'n': return Keysym.XK_n;
				case 'o': return Keysym.XK_o;
				case 'p': return Keysym.XK_p;
				case 'q': return Keysym.XK_q;
				case 'r': return Keysym.XK_r;
				case 's': return Keysym.XK_s;
				case 't': return Keysym.XK_t;
				case 'u': return Keysym.XK_u;
				case 'v': return Keysym.XK_v;
				case 'w': return Keysym.XK_w;
				case 'x': return Keysym.XK_x;
				case 'y': return Keysym.XK_y;
				case 'z': return Keysym.XK_z;
				// left curly bracket '{'
				case '{': return Keysym.XK_braceleft;
				// vertical bar '|'
				case '|': return Keysym.XK_bar;
				// right curly bracket '}'
				case '}': return Keysym.XK_braceright;
				// tilde '~'
				case '~': return Keysym.XK_asciitilde;
			}
			// An unmapped character returns the default keysym, which callers treat as "not
			// handled".
			return default(Keysym);
		}

		/// <summary>
		/// Maps non-character keys: function, navigation, lock and modifier keys. Callers pass the
		/// key code without modifier flags, so Shift+F1 is sent as a Shift press and an F1 press.
		/// </summary>
		Keysym GetKeySymbol(Keys key) {
			switch (key) {
				case Keys.F1: return Keysym.XK_F1;
				case Keys.F2: return Keysym.XK_F2;
				case Keys.F3: return Keysym.XK_F3;
				case Keys.F4: return Keysym.XK_F4;
				case Keys.F5: return Keysym.XK_F5;
				case Keys.F6: return Keysym.XK_F6;
				case Keys.F7: return Keysym.XK_F7;
				case Keys.F8: return Keysym.XK_F8;
				case Keys.F9: return Keysym.XK_F9;
				case Keys.F10: return Keysym.XK_F10;
				case Keys.F11: return Keysym.XK_F11;
				case Keys.F12: return Keysym.XK_F12;
				case Keys.F13: return Keysym.XK_F13;
				case Keys.F14: return Keysym.XK_F14;
				case Keys.F15: return Keysym.XK_F15;
				case Keys.F16: return Keysym.XK_F16;
				case Keys.F17: return Keysym.XK_F17;
				case Keys.F18: return Keysym.XK_F18;
				case Keys.F19: return Keysym.XK_F19;
				case Keys.F20: return Keysym.XK_F20;
				case Keys.F21: return Keysym.XK_F21;
				case Keys.F22: return Keysym.XK_F22;
				case Keys.F23: return Keysym.XK_F23;
				case Keys.F24: return Keysym.XK_F24;
				// Keys.Alt, Keys.Control and Keys.Shift are modifier flags, not key codes. They
				// only match when a caller passes a bare modifier value; the generic and left-side
				// codes map to the left keysym.
				case Keys.Alt: return Keysym.XK_Alt_L;
				case Keys.CapsLock: return Keysym.XK_Caps_Lock;
				case Keys.Control: return Keysym.XK_Control_L;
				case Keys.ControlKey: return Keysym.XK_Control_L;
				case Keys.Delete: return Keysym.XK_Delete;
				case Keys.Down: return Keysym.XK_Down;
				case Keys.End: return Keysym.XK_End;
				case Keys.Enter: return Keysym.XK_Return;
				case Keys.Escape: return Keysym.XK_Escape;
				case Keys.Home: return Keysym.XK_Home;
				case Keys.Insert: return Keysym.XK_Insert;
				case Keys.LControlKey: return Keysym.XK_Control_L;
				case Keys.Left: return Keysym.XK_Left;
				case Keys.LMenu: return Keysym.XK_Alt_L;
				case Keys.LShiftKey: return Keysym.XK_Shift_L;
				case Keys.Menu: return Keysym.XK_Alt_L;
				case Keys.NumLock: return Keysym.XK_Num_Lock;
				// PageDown and PageUp map to the Next and Prior keysyms.
				case Keys.PageDown: return Keysym.XK_Next;
				case Keys.PageUp: return Keysym.XK_Prior;
				case Keys.PrintScreen: return Keysym.XK_Print;
				case Keys.Print: return Keysym.XK_Print;
				case Keys.RControlKey: return Keysym.XK_Control_R;
				case Keys.Right: return Keysym.XK_Right;
				case Keys.RMenu: return Keysym.XK_Alt_R;
				case Keys.RShiftKey: return Keysym.XK_Shift_R;
				case Keys.Scroll: return Keysym.XK_Scroll_Lock;
				case Keys.Shift: return Keysym.XK_Shift_L;
				case Keys.ShiftKey: return Keysym.XK_Shift_L;
				case Keys.Up: return Keysym.XK_Up;
			}
			return default(Keysym);
		}

		protected override bool ProcessTabKey(bool forward) {
			if (!this.DesignMode && this.IsSessionOperational) {
				this.session.SendKey(true, Keysym.XK_Tab);
				this.session.SendKey(false, Keysym.XK_Tab);
				// Tab is sent as a full press and release here, because Tab never reaches
				// OnKeyDown or OnKeyUp while focus navigation handles it. It is reported handled,
				// so focus stays in the control.
				return true;
			} else {
				return base.ProcessTabKey(forward);
			}
		}

		int GetButtonMask(MouseEventArgs args) {
			var buttonMask = 0;
			// Bits follow RFB button numbering: left 1, middle 2, right 4. Left plus right gives
			// 5.
			if ((args.Button & MouseButtons.Left) != 0) buttonMask |= 1;
			if ((args.Button & MouseButtons.Middle) != 0) buttonMask |= 2;
			if ((args.Button & MouseButtons.Right) != 0) buttonMask |= 4;
			return buttonMask;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null)
					this.components.Dispose();
				if (this.session != null) {
					this.session.Dispose();
					// Clearing the field makes later timer ticks and input handlers do nothing.
					this.session = null;
				}
				this.DisposeBitmap();
				this.brush.Dispose();
			}
			base.Dispose(disposing);
		}

        void DisposeBitmap() {
			// The Graphics drawing into the bitmap is disposed before the bitmap it wraps.
			if (this.bitmapGraphics != null) {
				this.bitmapGraphics.Dispose();
				this.bitmapGraphics = null;
			}
			if (this.bitmap != null) {
				this.bitmap.Dispose();
				this.bitmap = null;
			}
		}

		/// <summary>
		/// Builds the timer (Tick runs HandleTimerTick, interval 50 ms until the constructor
		/// changes it) and the start-script worker, and sets the default size.
		/// </summary>
		void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.startScriptWorker = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// timer
			// 
			this.timer.Interval = 50;
			this.timer.Tick += new EventHandler(this.HandleTimerTick);
			// 
			// startScriptWorker
			// 
			this.startScriptWorker.DoWork += new DoWorkEventHandler(this.startScriptWorker_DoWork);
			// 
			// VncControl
			//
			this.Name = "VncControl";
			this.Size = new Size(396, 324);
			this.ResumeLayout(false);
		}

		void HandleTimerTick(object sender, EventArgs e) {
			if (this.session != null) {
				if (this.session.IsConnected) {
					try {
						// Reaching a connected state blocks any later automatic Connect, even if
						// processing then fails.
						this.hasBeenConnected = true;
						this.session.ReadAndProcessEvents();
					}
					catch (Exception ex) {
						this.ReportError(ex);
						// A read failure stops polling for good; StartCommunications must be
						// called to start again.
						this.timer.Stop();
						return;
					}
				} else if (!this.hasBeenConnected) {
					// The wait cursor stays up while Connect runs on the UI thread, and finally
					// restores it even if Connect throws.
					try {
						this.Cursor = Cursors.WaitCursor;
						this.session.Connect();
					}
					catch (Exception ex) {
						this.ReportError(ex);
					}
					finally {
						this.Cursor = Cursors.Default;
					}
				}
				// Picks up rate changes made by the session, and also undoes the one-off
				// start-script delay set by HandleStartScriptResult.
				if (this.timer.Interval != this.session.FrameBufferUpdateRate) {
					this.timer.Interval = this.session.FrameBufferUpdateRate;
				}
				// The timer keeps running only while connected, so a failed Connect stops it after
				// one attempt.
				this.timer.Enabled = this.session.IsConnected;
			}
		}

		void ReportError(Exception ex) {
			// The message box is suppressed while the session still reports itself connected.
			if (this.session != null && this.session.IsConnected) {
				return;
			}
			MessageBox.Show(ex.Message, "VNC Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public event EventHandler<TextEventArgs> DesktopMessageReceived;
		protected virtual void OnDesktopMessageReceived(TextEventArgs args) {
			if (this.DesktopMessageReceived != null)
				this.DesktopMessageReceived(this, args);
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RfbSession Session {
			get {
				return this.session;
			}
		}
		#region IFrameBuffer Members

		public void InitializeServerSession() {
			// The bitmap is rebuilt only when the server's framebuffer size differs from the
			// current one.
			if (this.bitmap == null || this.bitmap.Width != this.session.FrameBufferWidth || this.bitmap.Height != this.session.FrameBufferHeight) {
				this.DisposeBitmap();
				this.bitmap = new Bitmap(this.session.FrameBufferWidth, this.session.FrameBufferHeight, this.CreateGraphics());
				this.bitmapGraphics = Graphics.FromImage(this.bitmap);
			}
			// Docking would stretch the control; it is pinned to the framebuffer size at the
			// origin so screen pixels match bitmap pixels.
			this.Dock = DockStyle.None;
			this.Bounds = new Rectangle(0, 0, this.bitmap.Width, this.bitmap.Height);
			this.remoteCommand.Display = this.session.DisplayName;
			this.session.AskForDisplayUpdates = true;
			// When a start script is to run, display updates stay off until
			// HandleStartScriptResult turns them back on.
			if (!this.VncSessionSettings.ConnectToVncDirectly) {
				var startScript = this.VncSessionSettings.StartScript;
				if (startScript.Length > 0) {
					this.session.AskForDisplayUpdates = false;
					this.startScriptWorker.RunWorkerAsync();
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size FrameBufferSize {
			get {
				if (this.bitmap != null)
					return this.bitmap.Size;
				else
					return Size.Empty;
			}
		}

		public void StartUpdate(IVncDisplayMessage rectangle) {
			// Every pixel, copy and fill call writes to the bitmap, so an update cannot begin
			// before InitializeServerSession.
			if (this.bitmap == null) throw new VncException("Internal bitmap not defined");
			this.updateRectangle = rectangle;
		}

		public void EndUpdate() {
			// Must follow StartUpdate. Only the updated rectangle is copied from the bitmap to the
			// screen.
			var bounds = this.updateRectangle.Rectangle;
			this.Graphics.DrawImage(this.bitmap, bounds, bounds, GraphicsUnit.Pixel);
			this.updateRectangle = null;
		}

		public void UpdatePixel(int x, int y, Color color) {
			this.bitmap.SetPixel(x, y, color);
		}

		public void CopyRectangle(Rectangle source, Rectangle destination) {
			// The source is cloned first, so an overlapping destination is filled from pixels as
			// they were before the copy. The result reaches the screen only on EndUpdate or a
			// repaint.
			using (var sourceBitmapRectangle = this.bitmap.Clone(source, this.bitmap.PixelFormat)) {
				this.bitmapGraphics.DrawImage(sourceBitmapRectangle, destination);
			}
		}

		public void FillRectangle(Color color, Rectangle rectangle) {
			// One brush is reused and recoloured for every fill.
			this.brush.Color = color;
			this.bitmapGraphics.FillRectangle(this.brush, rectangle);
		}

		public void ReportError(string errorText) {
			MessageBox.Show(errorText, "VNC Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void SetClipboardText(string text) {
			// Clipboard.SetText rejects null and empty strings, so those are ignored and the
			// clipboard is left as it was.
			if (string.IsNullOrEmpty(text)) return;
			Clipboard.SetText(text);
		}

		public void ProcessDesktopMessage(string destination, string message) {
			this.OnDesktopMessageReceived(new TextEventArgs(destination, message));
		}

		public void SoundBell() {
			SystemSounds.Beep.Play();
		}

		#endregion

		/// <summary>
		/// Runs on a worker thread. Both outcomes are marshalled back with Invoke, so the timer,
		/// session and message box are only touched on the UI thread.
		/// </summary>
		void startScriptWorker_DoWork(object sender, DoWorkEventArgs e) {
			try {
				this.remoteCommand.UserName = this.UserName;
				this.remoteCommand.Password = this.Password;
				this.remoteCommand.MacroDir = string.Empty;
				this.remoteCommand.Run();
				var args = new CommsReplyArgs(true);
				this.Invoke(new CommsReplyHandler(this.HandleStartScriptResult), new object[] { this, args });
			}
			catch (Exception ex) {
				var args = new CommsReplyArgs(ex.Message, null);
				this.Invoke(new CommsReplyHandler(this.HandleStartScriptResult), new object[] { this, args });
			}
		}

		void HandleStartScriptResult(object sender, CommsReplyArgs args) {
			// Example: with DisplayDelayForStartScript at 2000, the next tick comes 2 s later.
			// That tick then restores FrameBufferUpdateRate. Math.Max keeps the interval at least
			// 1, the lowest value the timer accepts.
			this.timer.Stop();
			this.session.AskForDisplayUpdates = true;
			this.timer.Interval = Math.Max(1, this.VncSessionSettings.DisplayDelayForStartScript);
			this.timer.Start();
			if (args != null && !args.Succeeded) {
				MessageBox.Show(
					"Failed to execute the start script on the server:" + Environment.NewLine + args.ErrorMessage,
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error)
					;
			}
		}

		#region Debugging Interface
		/// <summary>
		/// Shows the live bitmap, not a copy, in a scrollable window; it needs the bitmap to exist.
		/// </summary>
		public void ShowDesktopImageForm() {
			var form = new Form();
			form.Size = this.bitmap.Size;
			form.AutoScroll = true;
			var pictureBox = new PictureBox();
			pictureBox.Size = this.bitmap.Size;
			pictureBox.Dock = DockStyle.Top;
			pictureBox.Image = this.bitmap;
			form.Controls.Add(pictureBox);
			form.Show();
		}
		#endregion
	}
}
