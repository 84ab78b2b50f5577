// Part of the RazorEngine stand-in (see Razor.cs): turns template text into a compiled template type.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Razor;
using System.Web.Razor.Generator;
using Microsoft.CSharp;

namespace RazorEngine.Templating
{
	/// <summary>
	/// Turns Razor template text into a compiled template type. GetTemplateType keys its cache on
	/// the model type's assembly-qualified name joined with the cache name, or with the text when
	/// no name is given. On a miss, Compile has the Razor parser generate C# for a class Template1,
	/// Template2 and so on, deriving from TemplateBase of the model type, and compiles it in memory
	/// against the assemblies that GetReferences gathers. Parser or compiler errors throw
	/// TemplateCompilationException. The cache and the counter are shared under one lock.
	/// </summary>
	internal static class TemplateCompiler
	{
		private const string templateNamespace = "RazorEngine.Dynamic";
		private static int templateCount;
		private static Dictionary<string, Type> cache = new Dictionary<string, Type>();

		/// <summary>
		/// Returns the template type for the text and model type, compiling it on first use.
		/// </summary>
		public static Type GetTemplateType(string template, Type modelType, string cacheName)
		{
			string key = modelType.AssemblyQualifiedName + "|" + (cacheName ?? template);
			lock (cache)
			{
				Type type;
				if (cache.TryGetValue(key, out type))
				{
					return type;
				}
				type = Compile(template, modelType, "Template" + (++templateCount).ToString());
				cache[key] = type;
				return type;
			}
		}

		private static Type Compile(string template, Type modelType, string className)
		{
			RazorEngineHost host = new RazorEngineHost(new CSharpRazorCodeLanguage());
			host.DefaultNamespace = templateNamespace;
			host.DefaultClassName = className;
			host.DefaultBaseClass = "RazorEngine.Templating.TemplateBase<" + GetTypeName(modelType) + ">";
			host.GeneratedClassContext = new GeneratedClassContext("Execute", "Write", "WriteLiteral");
			foreach (string import in new[] { "System", "System.Collections.Generic", "System.Linq" })
			{
				host.NamespaceImports.Add(import);
			}

			GeneratorResults results;
			using (StringReader reader = new StringReader(template))
			{
				results = new RazorTemplateEngine(host).GenerateCode(reader);
			}
			CodeCompileUnit unit = results.GeneratedCode;

			using (CSharpCodeProvider provider = new CSharpCodeProvider())
			{
				string source;
				using (StringWriter writer = new StringWriter())
				{
					provider.GenerateCodeFromCompileUnit(unit, writer, new CodeGeneratorOptions());
					source = writer.ToString();
				}
				if (!results.Success)
				{
					throw new TemplateCompilationException(results.ParserErrors.Select(e => new CompilerError(null, e.Location.LineIndex + 1, e.Location.CharacterIndex + 1, "RAZOR", e.Message)), source);
				}

				CompilerParameters parameters = new CompilerParameters();
				parameters.GenerateInMemory = true;
				parameters.GenerateExecutable = false;
				parameters.IncludeDebugInformation = false;
				foreach (string location in GetReferences(modelType))
				{
					parameters.ReferencedAssemblies.Add(location);
				}
				CompilerResults compiled = provider.CompileAssemblyFromSource(parameters, source);
				List<CompilerError> errors = compiled.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).ToList();
				if (errors.Count > 0)
				{
					throw new TemplateCompilationException(errors, source);
				}
				return compiled.CompiledAssembly.GetType(templateNamespace + "." + className);
			}
		}

		/// <summary>
		/// The framework assemblies, this one, and the assemblies of the model type, its bases and their references.
		/// </summary>
		private static IEnumerable<string> GetReferences(Type modelType)
		{
			HashSet<Assembly> assemblies = new HashSet<Assembly>();
			assemblies.Add(typeof(object).Assembly);
			assemblies.Add(typeof(Uri).Assembly);
			assemblies.Add(typeof(Enumerable).Assembly);
			assemblies.Add(typeof(TemplateBase<>).Assembly);
			for (Type type = modelType; type != null; type = type.BaseType)
			{
				if (assemblies.Add(type.Assembly))
				{
					foreach (AssemblyName name in type.Assembly.GetReferencedAssemblies())
					{
						try
						{
							assemblies.Add(Assembly.Load(name));
						}
						catch (Exception)
						{
						}
					}
				}
			}
			return assemblies.Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location)).Select(a => a.Location).Distinct();
		}

		private static string GetTypeName(Type type)
		{
			if (type.IsGenericType)
			{
				string name = type.GetGenericTypeDefinition().FullName;
				name = name.Substring(0, name.IndexOf('`'));
				return "global::" + name.Replace('+', '.') + "<" + string.Join(", ", type.GetGenericArguments().Select(GetTypeName)) + ">";
			}
			return "global::" + type.FullName.Replace('+', '.');
		}
	}
}
