// Stands in for the wizard controls of the Crownwood.Magic library (WizardControl, WizardPage):
// plain WinForms with a header (picture, title, the page's caption and subtitle), the selected
// page, and Back / Next / Finish / Cancel buttons.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
	public class WizardPage : Panel
	{
		public string CaptionTitle = "";
		public string SubTitle = "";
		/// <summary>A full page hides the wizard's header.</summary>
		public bool FullPage;
		public bool Selected;
	}

	public class WizardControl : UserControl
	{
		/// <summary>Default: Finish is enabled on the last page only.</summary>
		public enum Status { Default, Yes, No }

		public class WizardPageCollection : CollectionBase
		{
			private WizardControl owner;
			internal WizardPageCollection(WizardControl w) { owner = w; }
			public WizardPage this[int i] { get { return (WizardPage)List[i]; } }
			public void Add(WizardPage p) { List.Add(p); }
			public void AddRange(WizardPage[] pages) { foreach (WizardPage p in pages) List.Add(p); }
			public void Remove(WizardPage p) { List.Remove(p); }
			protected override void OnInsertComplete(int index, object value) { owner.ShowPage(); }
			protected override void OnRemoveComplete(int index, object value) { owner.ShowPage(); }
		}

		public event EventHandler CancelClick, FinishClick;
		public readonly WizardPageCollection WizardPages;

		private PictureBox picture = new PictureBox();
		private Label title = new Label(), caption = new Label();
		private Panel header = new Panel(), pageArea = new Panel();
		private FlowLayoutPanel buttons = new FlowLayoutPanel();
		private Button back = new Button(), next = new Button(), finish = new Button(), cancel = new Button();
		private int selected;
		private Status finishStatus = Status.Default;

		public WizardControl()
		{
			WizardPages = new WizardPageCollection(this);
			header.Dock = DockStyle.Top;
			header.Height = 64;
			header.BackColor = SystemColors.Window;
			picture.Dock = DockStyle.Right;
			picture.Width = 64;
			title.Dock = DockStyle.Top;
			title.Font = new Font(Font, FontStyle.Bold);
			caption.Dock = DockStyle.Fill;
			header.Controls.AddRange(new Control[] { caption, title, picture });
			pageArea.Dock = DockStyle.Fill;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 36;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Controls.AddRange(new Control[] { cancel, finish, next, back });
			back.Text = "< Back";
			next.Text = "Next >";
			finish.Text = "Finish";
			cancel.Text = "Cancel";
			back.Click += delegate { SelectedIndex = selected - 1; };
			next.Click += delegate { SelectedIndex = selected + 1; };
			finish.Click += delegate { if (FinishClick != null) FinishClick(this, EventArgs.Empty); };
			cancel.Click += delegate { if (CancelClick != null) CancelClick(this, EventArgs.Empty); };
			Controls.AddRange(new Control[] { pageArea, header, buttons });
		}

		public string Title { get { return title.Text; } set { title.Text = value; } }
		public Image Picture { get { return picture.Image; } set { picture.Image = value; } }
		public Status EnableFinishButton { get { return finishStatus; } set { finishStatus = value; ShowPage(); } }

		/// <summary>May be set before the pages are added; the page shows once it exists.</summary>
		public int SelectedIndex
		{
			get { return selected; }
			set { selected = value; ShowPage(); }
		}

		private void ShowPage()
		{
			pageArea.Controls.Clear();
			int last = WizardPages.Count - 1;
			if (selected > last)
				selected = Math.Max(last, 0);
			for (int i = 0; i <= last; i++)
				WizardPages[i].Selected = i == selected;
			if (last >= 0)
			{
				WizardPage p = WizardPages[selected];
				p.Dock = DockStyle.Fill;
				pageArea.Controls.Add(p);
				header.Visible = !p.FullPage;
				caption.Text = p.CaptionTitle + Environment.NewLine + p.SubTitle;
			}
			back.Enabled = selected > 0;
			next.Enabled = selected < last;
			finish.Enabled = finishStatus == Status.Yes || finishStatus == Status.Default && selected == last;
		}
	}
}
