/*
 * Declares contracts shared across the application: a build completion callback, a form that puts
 * option controls on a LayoutPanel and moves their values to and from its config, and a disposable
 * file editor with undo/redo, a modified flag with a change event, and a hosted control.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace DALSATO.APP
{

// --------------------------------------------
// A callback for use in the build process
// --------------------------------------------
public interface BuildCallback
{
    void BuildComplete(object context, bool success, string error);
    void BuildAbort(object context);
}

// --------------------------------------------
// A form for dynamically generating options
// --------------------------------------------
public interface DynamicForm
{
    /// <summary>
    /// In the implementations shown, this copies control values into the config, and
    /// GetConfigFields copies config values back into the controls.
    /// </summary>
    void SetConfigFields();
    void GetConfigFields();
    void RemoveForm(LayoutPanel panel);
    void InitialiseForm(LayoutPanel panel);
}

// --------------------------------------------
// An editor object 
// --------------------------------------------
public interface IEditor : IDisposable
{
    ResourceManager ResourceManager { set; }
    void		OpenFile(string filename);
    void		SaveFile(string filename);
    void		NewFile();
    bool		Modified {get;set;}

    bool		CanRedo();
    bool		CanUndo();
	void		Undo();
	void		Redo();
    
	event	EventHandler ModifiedChanged;
	
	// GUI  
    Control		Control {get;}
    void		Focus();
}
}
