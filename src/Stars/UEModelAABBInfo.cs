/*
 * Holds a model's bounding size as a horizontal radius and a height, and builds an AABB with
 * extents (radius, height, radius) only when both are positive; Load and Save read and write them
 * as two floats.
 */
using UnityEngine;

namespace Stars
{
	[STDisplayName("模型包围盒")]
	public class UEModelAABBInfo
	{
		private float mCurHeight;

		private float mCurRadio;

		[STDisplayName("包围盒高度半径")]
		public float Height
		{
			get
			{
				return this.mCurHeight;
			}
			set
			{
				this.UpdateHeight(value);
			}
		}

		protected STModel Parent { get; set; }

		[STDisplayName("包围盒宽度半径")]
		public float Radio
		{
			get
			{
				return this.mCurRadio;
			}
			set
			{
				this.UpdateRadio(value);
			}
		}

		public UEModelAABBInfo(STModel model)
		{
			this.Parent = model;
		}

		/// <summary>
		/// Copies the backing fields directly, bypassing the Height and Radio setters.
		/// </summary>
		internal bool CloneData(UEModelAABBInfo info)
		{
			this.mCurRadio = info.mCurRadio;
			this.mCurHeight = info.mCurHeight;
			return true;
		}

		public void Destroy()
		{
			this.Radio = 0f;
			this.Height = 0f;
		}

		public bool GetAABB(ref AABB aabb)
		{
			bool result;
			// A zero or negative size means there is no box. For example, Radio 0.5 and Height 1.8
			// give extents (0.5, 1.8, 0.5).
			if (this.Radio <= 0f || this.Height <= 0f)
			{
				result = false;
			}
			else
			{
				aabb.Clear();
				aabb.Extents = new Vector3(this.Radio, this.Height, this.Radio);
				aabb.CompleteMinsMaxs();
				result = true;
			}
			return result;
		}

		public bool Load(UEBinaryFile fs)
		{
			if (fs == null || fs.Reader == null)
			{
				return false;
			}
			this.mCurRadio = fs.Reader.ReadSingle();
			this.mCurHeight = fs.Reader.ReadSingle();
			return true;
		}

		public bool Save(UEBinaryFile fs)
		{
			if (fs == null || fs.Writer == null)
			{
				return false;
			}
			// Must stay in the same order as Load: radius first, then height.
			fs.Writer.Write(this.Radio);
			fs.Writer.Write(this.Height);
			return true;
		}

		private void UpdateHeight(float height)
		{
		}

		private void UpdateRadio(float radio)
		{
		}
	}
}
