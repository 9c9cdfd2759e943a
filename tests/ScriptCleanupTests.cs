/*
 * Runs the command end to end: each test joins its lines into one editor view and makes it the
 * active view. It answers the input prompt with a fixed prefix and collects error output, then
 * compares the resulting text.
 */
using System;
using System.IO;
using BririRel;
using ICSharpCode.SharpDevelop.Editor;
using ICSharpCode.SharpDevelop.Gui;
using Xunit;

public class ScriptCleanupTests
{
	readonly StringWriter error = new StringWriter();

	string Run(params string[] lines)
	{
		TextEditorView view = new TextEditorView(string.Concat(lines));
		WorkbenchSingleton.Workbench.ActiveViewContent = view;
		// The stub input box reads this line, so the expected transaction names begin with Buy.
		Console.SetIn(new StringReader("Buy\n"));
		Console.SetError(error);
		new ScriptCleanup().Run();
		return view.Text;
	}

	[Fact]
	public void NumbersNamesAndRemovesThinkTimeInsideTransactions()
	{
		// Expected result: login becomes Buy_01_login and search becomes Buy_02_search, while the
		// second login reuses 01. Think times 2, 3 and 5 inside transactions are gone, and 1 and 4
		// outside them stay.
		Assert.Equal("{\n\tlr_think_time(1);\nlr_start_transaction(\"Buy_01_login\");\n\tweb_url(\"a\");\nlr_end_transaction(\"Buy_01_login\", LR_AUTO);\n\tlr_think_time(4);\nlr_start_transaction(\"Buy_02_search\");\nlr_end_transaction(\"Buy_02_search\", LR_AUTO);\nlr_start_transaction(\"Buy_01_login\");\nlr_end_transaction(\"Buy_01_login\", LR_AUTO);\n}\n",
			Run("{\n", "\tlr_think_time(1);\n", "\tlr_start_transaction(\"login\");\n", "\tlr_think_time(2);\n", "\tlr_think_time(3);\n", "\tweb_url(\"a\");\n", "\tlr_end_transaction(\"login\", LR_AUTO);\n", "\tlr_think_time(4);\n",
				"\tlr_start_transaction(\"search\");\n", "\tlr_think_time(5);\n", "\tlr_end_transaction(\"search\", LR_AUTO);\n", "\tlr_start_transaction(\"login\");\n", "\tlr_end_transaction(\"login\", LR_AUTO);\n", "}\n"));
	}

	[Fact]
	public void RemovedLineTakesItsCarriageReturnLineFeed()
	{
		Assert.Equal("lr_start_transaction(\"Buy_01_a\");\r\nlr_end_transaction(\"Buy_01_a\", LR_AUTO);\r\n",
			Run("\tlr_start_transaction(\"a\");\r\n", "\tlr_think_time(1);\r\n", "\tlr_end_transaction(\"a\", LR_AUTO);\r\n"));
	}

	[Fact]
	public void MismatchedCountsWarnAndStop()
	{
		// One start and no end: the start line still loses its tab, but the think time after it
		// stays.
		Assert.Equal("lr_start_transaction(\"a\");\n\tlr_think_time(1);\n", Run("\tlr_start_transaction(\"a\");\n", "\tlr_think_time(1);\n"));
		Assert.Contains("Start and End transaction counts do no match, stopping.", error.ToString());
	}
}
