using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>Requests logon</summary>
	internal class VncLogonRequest : LogonRequest
	{
		private ushort frameWidth;
		private ushort frameHeight;
		private ushort frameDepth;
		private string parameters;

		/// <summary>Sets the type when constructing a new instance.</summary>
		public VncLogonRequest(string user, string password, string configDir)
		{
			this.UserName = user;
			this.Password = password;
			this.Macrodir = configDir;
			// The type ID tells the server which message this is; it must match the server's
			// numbering.
			this.TypeID = (uint)MetaObjectType.VncLogonRequestType;

			// Only this constructor fills the client properties; the empty one is left for
			// deserialization.
			InitializeClientProperties();
		}

		/// <summary>Sets the type when constructing a new instance.</summary>
		public VncLogonRequest()
		{
			TypeID = (uint)MetaObjectType.VncLogonRequestType;
		}

		/// <summary>Gets and sets the width of the desired image in pixels.</summary>
		public ushort FrameWidth
		{
			get { return frameWidth; }
			set { frameWidth = value; }
		}

		/// <summary>Gets and sets the height of the desired image in pixels.</summary>
		public ushort FrameHeight
		{
			get { return frameHeight; }
			set { frameHeight = value; }
		}

		/// <summary>Gets and sets the number of bits per pixel of the desired image.</summary>
		public ushort FrameDepth
		{
			get { return frameDepth; }
			set { frameDepth = value; }
		}

		/// <summary>Gets or sets the tab-separated list of name-value pairs to override default values for Vnc parameters.</summary>
		public string Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		/// <summary>Used by an Assert.</summary>
		public override bool Equals(Object o)
		{
			if (o == null)
			{
				return false;
			}

			if (GetType() != o.GetType())
			{
				return false;
			}

			VncLogonRequest co = (VncLogonRequest)o;

			if (frameWidth != co.frameWidth)
			{
				return false;
			}
			if (frameHeight != co.frameHeight)
			{
				return false;
			}
			if (frameDepth != co.frameDepth)
			{
				return false;
			}
			if (parameters != co.parameters)
			{
				return false;
			}
			return base.Equals(co);
		}

		/// <summary>Used by an Assert.</summary>
		public override int GetHashCode()
		{
			int r = frameWidth.GetHashCode();
			r ^= frameHeight.GetHashCode();
			r ^= frameDepth.GetHashCode();
			r ^= (parameters == null ? 0 : parameters.GetHashCode());
			r ^= base.GetHashCode();

			return r;
		}

		/// <summary>Used for all serialization operations.</summary>
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(VncLogonRequest), field) != false)
			{
				// The logon fields come first, then the frame fields and parameters, in the order
				// the server expects.
				base.AcceptVisitor(visitor, null);

				// Width, height and depth are 16-bit unsigned values on the wire.
				visitor.Process16(MetaInfo.FRAME_WIDTH, ref frameWidth);
				visitor.Process16(MetaInfo.FRAME_HEIGHT, ref frameHeight);
				visitor.Process16(MetaInfo.FRAME_DEPTH, ref frameDepth);
				visitor.ProcessString(MetaInfo.PARAMETERS, ref parameters);

				// Only the most derived type ends the body length, so a subclass can add fields
				// first.
				if (GetType() == typeof(VncLogonRequest))
				{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
				}

				visitor.EndType(typeof(VncLogonRequest), field);
			}
		}
	
		internal class MetaInfo : LogonRequest.MetaInfo
		{
			public static readonly MetaFieldInfo FRAME_WIDTH = new MetaFieldInfo(typeof(VncLogonRequest), "frameWidth", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo FRAME_HEIGHT = new MetaFieldInfo(typeof(VncLogonRequest), "frameHeight", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo FRAME_DEPTH = new MetaFieldInfo(typeof(VncLogonRequest), "frameDepth", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo PARAMETERS = new MetaFieldInfo(typeof(VncLogonRequest), "parameters", FieldPurpose.NONE, 0);
		}
	}
}
