// Part of the RazorEngine stand-in (see Razor.cs).
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RazorEngine.Templating
{
	/// <summary>
	/// Thrown when a template does not compile; Errors holds what the compiler reported.
	/// </summary>
	public class TemplateCompilationException : Exception
	{
		public TemplateCompilationException(IEnumerable<CompilerError> errors, string sourceCode)
			: base("Unable to compile template. " + string.Join(Environment.NewLine, errors.Select(e => e.ToString())))
		{
			Errors = new ReadOnlyCollection<CompilerError>(errors.ToList());
			SourceCode = sourceCode;
		}

		public ReadOnlyCollection<CompilerError> Errors { get; private set; }

		public string SourceCode { get; private set; }
	}
}
