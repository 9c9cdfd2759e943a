// Does the host's part, as the IDE would: opens the script named on the command line in the
// stand-in editor view, makes it the active view, runs the command and prints the document.
using System;
using System.IO;
using BririRel;
using ICSharpCode.SharpDevelop.Editor;
using ICSharpCode.SharpDevelop.Gui;

class Program
{
	static void Main(string[] args)
	{
		TextEditorView view = new TextEditorView(File.ReadAllText(args[0]));
		WorkbenchSingleton.Workbench.ActiveViewContent = view;
		new ScriptCleanup().Run();
		Console.Write(view.Text);
	}
}
