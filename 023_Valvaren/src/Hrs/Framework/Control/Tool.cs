/*
 * Tool is an immutable value pairing a ToolId with a ToolType, and its boolean properties sort
 * tools into input categories by that type. Equality, hashing and ordering all use both fields, so
 * tools sharing an id but differing in type are distinct and sort next to each other.
 */
using System;

namespace Valvaren.Hrs.Framework.Control
{
	/// <summary>
	/// Tools drive volume redaw by modifying volume service state in response to user input.
	/// </summary>
	public struct Tool : IComparable, IComparable<Tool>, IEquatable<Tool>
	{
		//-------------------------------------------------------------constructor
		public Tool(ToolId id, ToolType toolType)
		{
			_id = id;
			_toolType = toolType;
		}

		//-------------------------------------------------------------properties
		public ToolId Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Additional properties of tool, e.g. whether it is mouse tool or not.
		/// </summary>
		public ToolType ToolFlags
		{
			get { return _toolType; }
		}

		public bool ContextBased
		{
			// The three contextual mouse types counted here are all also counted by IsMouseTool.
			get { return ToolFlags == ToolType.MouseBoundedDraggableObject || ToolFlags == ToolType.MouseContextualDrag || ToolFlags == ToolType.MouseContextualClickAndMove; }
		}

		public bool IsMouseTool
		{
			// ToolType.None is counted as a mouse tool.
			get { return _toolType == ToolType.MouseClick || _toolType == ToolType.None || _toolType == ToolType.MouseDragWithTolerance || _toolType == ToolType.MouseBoundedDraggableObject || _toolType == ToolType.MouseContextualDrag || _toolType == ToolType.MouseContextualClickAndMove; }
		}

		public bool IsMouseWheelTool
		{
			get { return _toolType == ToolType.MouseWheel; }
		}

		public bool IsImperativeTool
		{
			get { return _toolType == ToolType.ImperativeEventTool; }
		}


		//--------------------------------------------Equals, GetHashCode and CompareTo methods
		public override bool Equals(object obj)
		{
			return obj is Tool && Equals((Tool)obj);
		}

		public bool Equals(Tool other)
		{
			return other._toolType.Equals(_toolType) && other._id.Equals(_id);
		}

		public override int GetHashCode()
		{
			// Both fields feed the hash, so tools that are equal under Equals always get equal
			// hash codes.
			return 13 + 17 * _id.GetHashCode() + 19 * _toolType.GetHashCode();
		}

		public static bool operator ==(Tool toolA, Tool toolB)
		{
			return toolA.Equals(toolB);
		}

		public static bool operator !=(Tool toolA, Tool toolB)
		{
			return !toolA.Equals(toolB);
		}

		public static bool operator <(Tool toolA, Tool toolB)
		{
			return toolA.CompareTo(toolB) < 0;
		}

		public static bool operator >(Tool toolA, Tool toolB)
		{
			return toolA.CompareTo(toolB) > 0;
		}

		public int CompareTo(object obj)
		{
			// The cast throws when obj is not a Tool, including when it is null.
			return CompareTo((Tool)obj);
		}

		public int CompareTo(Tool other)
		{
			int retVal = _id.CompareTo(other._id);
			if (retVal == 0)
			{
				// Ids tie, so the underlying enum values decide the order: with type values 3 and
				// 1 the result is 2, which places this tool after the other.
				retVal = (int)_toolType - (int)other._toolType;
			}
			return retVal;
		}

		private ToolId _id;
		private ToolType _toolType;

	}

}
