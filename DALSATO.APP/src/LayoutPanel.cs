using System.Windows.Forms;

namespace DALSATO.APP
{
	/// <summary>
	/// A layout cursor shared by the forms on a panel. Each row advances ycoord by yincr, and each
	/// focusable field takes the next tab value.
	/// </summary>
	public class LayoutPanel
	{

		public Panel p;       // Panel
		public int ysize=18,yincr=25; // Y occupancy and increment
		public int labelsize=180, textsize=300; // Widths of label and text portions
		public int xcoord=10;   // X coordinate of label field
		public int ycoord=10;   // Y coordinate of label field
		public int tab=1;      //  tab index

		public LayoutPanel (Panel panel)
		{
			p=panel;
		} //constructor
		/// <summary>
		/// Restores the initialiser defaults so a new layout starts again at the top left.
		/// </summary>
		public void Reset()
		{
			ysize=18;yincr=25;
			labelsize=180;textsize=300;
			xcoord=10;ycoord=10;
			tab=1;
		}
	}
}
