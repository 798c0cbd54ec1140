/*
 * Splits the editor window's messages: keyboard and most mouse messages go to the editor's
 * WndProc, while left and right presses become MouseDown events and any double click raises one
 * double-click event.
 */
using System;
using System.Windows.Forms;
using mshtml;

namespace DALSATO.APP.HTML
{
	public class BeforeShortcutEventArgs
	{
		private Keys mKey;
		private bool mCancel = false;
			
		/// <summary>
		/// Cancel starts false until a handler sets it.
		/// </summary>
		public BeforeShortcutEventArgs(Keys key)
		{
			mKey = key;
		}

		public Keys Key
		{
			get
			{
				return mKey;
			}
		}
		public bool Cancel
		{
			get
			{
				return mCancel;
			}
			set
			{
				mCancel = value;
			}
		}
	}

	public class HtmlNavigateEventArgs
	{
		private string target;
		public HtmlNavigateEventArgs(string target)
		{
			this.target=target;
		}
		public string Target{get{return target;}}
	}

	internal class HandleWndProc : NativeWindow
	{  
		/// <summary>
		/// This is used without a null check on every routed message, so it has to be set before
		/// messages arrive.
		/// </summary>
		internal HtmlEditor thecontrol;

		protected override void WndProc(ref Message message)
		{	
				if((message.Msg >=0x100 && message.Msg <= 0x108) || (message.Msg >= 0x200 && message.Msg <= 0x20a && message.Msg!=0x201 && message.Msg!=0x204 && message.Msg!=0x203 && message.Msg  !=0x209 && message.Msg !=0x206))
				{
					thecontrol.InvokeWndProc(ref message);
				}
				else
				{   
					switch(message.Msg)
					{
						case 0x201: // wm_leftbuttondown
							// LParam holds x in its low 16 bits and y in its high 16 bits, so
							// 0x00320014 gives x 20 and y 50.
							thecontrol.InvokeOnMouseDown(new MouseEventArgs(MouseButtons.Left,1,message.LParam.ToInt32() & 0xffff , Convert.ToInt32((message.LParam.ToInt32() & (long)0xffff0000) >> 16), 0));
							break;
						case 0x204: // wm_rightbuttondown
							thecontrol.InvokeOnMouseDown(new MouseEventArgs(MouseButtons.Right,1,message.LParam.ToInt32() & 0xffff , Convert.ToInt32((message.LParam.ToInt32() & (long)0xffff0000) >> 16), 0));
							break;
						case 0x203: // wm_leftdoubleclick    
						case 0x206:  // wm_rightdoubleclick
						case 0x209: // wm_middledoubleclick
							thecontrol.InvokeOnDoubleClick();
							break;
					}
				}
			// This runs after forwarding too, so native handling is never skipped.
			base.WndProc(ref message);  // Always pass to native WndProc for default
		}
	}
}
