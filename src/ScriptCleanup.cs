/*
 * Cleans up the script open in the active text editor in three passes over its lines. The first
 * pass collects distinct transaction names in order of first appearance and strips leading
 * indentation from start and end lines, halting if their counts differ. The second deletes
 * think-time lines inside transactions, and the third renames each transaction with the prefix and
 * a two-digit number.
 */
using System;
using System.Collections;
using ICSharpCode.SharpDevelop.Editor;
using ICSharpCode.SharpDevelop.Gui;
using System.Text.RegularExpressions;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;

namespace BririRel
{
	/// <summary/>
	public class ScriptCleanup : AbstractCommand
	{
		/// <summary/>
		public ScriptCleanup()
		{
		}
		
		/// <summary/>
		public override void Run()
		{
			int lineNumber = 0;
			int startCounter = 0;
			int endCounter = 0;
			int lineDelta = 1;
			int transNum = 0;
			bool outOfTrans = true;
			ArrayList tnames = new ArrayList();
			// Captures the quoted name lazily, up to the first closing quote.
			Regex regEx = new Regex(@"_transaction\(""(?<tname>.*?)""");

		string tnPrefix = MessageService.ShowInputBox("Transaction Prefix", "Enter the transaction prefix", "");
			
			ITextEditorProvider textEditorProvider = WorkbenchSingleton.Workbench.ActiveViewContent as ITextEditorProvider;
			
			if (textEditorProvider != null)
			{
				ITextEditor textEditor = textEditorProvider.TextEditor;
			
				for (lineNumber = 1; lineNumber <= textEditor.Document.TotalNumberOfLines; ++lineNumber) 
				{
					IDocumentLine line = textEditor.Document.GetLine(lineNumber);
					
					// Only lines where the call follows a tab are collected and counted.
					if (line.Text.Contains(@"	lr_start_transaction")) {
						MatchCollection matches = regEx.Matches(line.Text);
						foreach (Match m in matches) {								
							if(!tnames.Contains(m.Groups["tname"].Value))
								tnames.Add(m.Groups["tname"].Value);
						}	 						
						textEditor.Document.SmartReplaceLine(line, line.Text.TrimStart(new char[]{'\t', ' '}));			
						startCounter++;
					}
					if (line.Text.Contains(@"	lr_end_transaction")) {					
						textEditor.Document.SmartReplaceLine(line, line.Text.TrimStart(new char[]{'\t', ' '}));			
						endCounter++;
					}
				}
				
				if (startCounter != endCounter) {
					MessageService.ShowWarning("Start and End transaction counts do no match, stopping.");
					return;
				}
				
				// If any CRLF appears, removals take two characters past each line end, otherwise
				// one.
				if ((textEditor.Document.Text).Contains("\r\n"))
					lineDelta = 2;
				
				for (lineNumber = 1; lineNumber <= textEditor.Document.TotalNumberOfLines; ++lineNumber) {
					IDocumentLine line = textEditor.Document.GetLine(lineNumber);
				
					// clean out lines containing lr_think_time
					if ((line.Text.Contains("lr_think_time")) && !outOfTrans) {
						textEditor.Document.Remove(line.Offset, line.EndOffset - line.Offset + lineDelta);
						// Steps back so the next iteration reads the line that moved up into this
						// number.
						--lineNumber;
					}
					
					// check if in transaction
					if (line.Text.Contains("lr_start_transaction"))
						outOfTrans = false;
					if (line.Text.Contains("lr_end_transaction")) 
						outOfTrans = true;
				} //end for loop for removing lines
			
				// loop through lines again, this time numbering the transaction names
				for (lineNumber = 1; lineNumber <= textEditor.Document.TotalNumberOfLines; ++lineNumber) {
					IDocumentLine line = textEditor.Document.GetLine(lineNumber);
					if (line.Text.Contains("_transaction")) {
						MatchCollection matches = regEx.Matches(line.Text);
						foreach (Match m in matches) {
							// The last match wins; a name collected second gives 2, and an
							// uncollected name gives 0.
							transNum = tnames.IndexOf(m.Groups["tname"].Value) + 1;
						}
						// With prefix "TX", the name "login" numbered 2 becomes "TX_02_login".
						string replacement = regEx.Replace(line.Text, "_transaction(\"" + tnPrefix + "_" + transNum.ToString ("D2") + "_${tname}\"");
						textEditor.Document.SmartReplaceLine(line, replacement);					
					}
					
				}
			}
		
		}
	}
}
