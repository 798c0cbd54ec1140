/*
 * Declares the delegate signatures for HTML editor events. Each takes a sender and an event-args
 * object; only the shortcut delegate types its sender as HtmlEditor rather than object.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;
using CustomMarshalers = System.Runtime.InteropServices.CustomMarshalers;
using System.Windows.Forms;
using mshtml;

namespace DALSATO.APP.HTML
{
// Event Handlers
public delegate void HtmlKeyPressHandler(object sender, HtmlKeyPressEventArgs e);
public delegate void HtmlEventHandler(object s, HtmlEventArgs e);
public delegate void HtmlNavigateEventHandler(object s, HtmlNavigateEventArgs e);
public delegate void BeforeShortcutEventHandler(HtmlEditor h, BeforeShortcutEventArgs e);
public delegate void BeforeNavigateEventHandler(object s, BeforeNavigateEventArgs e);
}
