// Stand-in for the SharpDevelop IDE, the add-in's host, which can't be had here:
// only the members that src/ScriptCleanup.cs calls, and an editor view over a plain string.
using System;
using ICSharpCode.SharpDevelop.Editor;

namespace ICSharpCode.Core
{
	public abstract class AbstractCommand
	{
		public abstract void Run();
	}

	public static class MessageService
	{
		public static string ShowInputBox(string caption, string text, string defaultValue)
		{
			Console.Error.Write(caption + ": " + text + ": ");
			return Console.In.ReadLine() ?? defaultValue;
		}

		public static void ShowWarning(string message)
		{
			Console.Error.WriteLine(message);
		}
	}
}

namespace ICSharpCode.SharpDevelop.Gui
{
	public class Workbench
	{
		public object ActiveViewContent { get; set; }
	}

	public static class WorkbenchSingleton
	{
		public static readonly Workbench Workbench = new Workbench();
	}
}

namespace ICSharpCode.SharpDevelop.Editor
{
	public interface ITextEditorProvider
	{
		ITextEditor TextEditor { get; }
	}

	public interface ITextEditor
	{
		IDocument Document { get; }
	}

	public interface IDocument
	{
		string Text { get; set; }
		int TotalNumberOfLines { get; }
		IDocumentLine GetLine(int lineNumber);
		void Remove(int offset, int length);
	}

	public interface IDocumentLine
	{
		int Offset { get; }
		int EndOffset { get; }
		string Text { get; }
	}

	/// <summary>The view the host hands in: a text editor over a plain string.</summary>
	public class TextEditorView : ITextEditorProvider, ITextEditor, IDocument
	{
		public TextEditorView(string text)
		{
			Text = text;
		}

		public string Text { get; set; }
		public ITextEditor TextEditor { get { return this; } }
		public IDocument Document { get { return this; } }
		/// <summary>
		/// Lines split only at '\n' in this stub, and a '\r' just before it is trimmed from the
		/// line's end; the SharpDevelop document also ends a line at a lone '\r'.
		/// </summary>
		public int TotalNumberOfLines { get { return Text.Split('\n').Length; } }

		public IDocumentLine GetLine(int lineNumber)
		{
			int offset = 0;
			for (int i = 1; i < lineNumber; i++)
				offset = Text.IndexOf('\n', offset) + 1;
			return new Line(this, offset);
		}

		public void Remove(int offset, int length)
		{
			Text = Text.Remove(offset, length);
		}

		class Line : IDocumentLine
		{
			readonly IDocument document;

			public Line(IDocument document, int offset)
			{
				this.document = document;
				Offset = offset;
			}

			public int Offset { get; private set; }

			public int EndOffset
			{
				get
				{
					string text = document.Text;
					int end = text.IndexOf('\n', Offset);
					if (end < 0)
						return text.Length;
					return end > Offset && text[end - 1] == '\r' ? end - 1 : end;
				}
			}

			public string Text { get { return document.Text.Substring(Offset, EndOffset - Offset); } }
		}
	}
}

namespace ICSharpCode.SharpDevelop
{
	public static class DocumentExtensions
	{
		public static void SmartReplaceLine(this IDocument document, IDocumentLine line, string newText)
		{
			document.Text = document.Text.Substring(0, line.Offset) + newText + document.Text.Substring(line.EndOffset);
		}
	}
}
