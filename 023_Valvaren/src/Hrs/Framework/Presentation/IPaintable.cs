/*
 * Something that paints itself from a Windows Forms paint event.
 */
using System.Windows.Forms;

namespace Valvaren.Hrs.Framework.Presentation
{
	public interface IPaintable
	{
		void Paint(PaintEventArgs eventArgs);
	}
}
