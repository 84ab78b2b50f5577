// Stand-in for the RazorEngine library (RazorEngine 3.x is not served by any registry here). Only the members that the
// offline webgame server calls: Razor.Parse<T>(template, model, cacheName). The template is parsed by the Razor parser of
// the NuGet package Microsoft.AspNet.Razor (System.Web.Razor), compiled with CodeDom and run against the model.
using System;
using RazorEngine.Templating;

namespace RazorEngine
{
	/// <summary>
	/// Renders Razor templates against a model.
	/// </summary>
	public static class Razor
	{
		/// <summary>
		/// Parses, compiles and runs a template with the given model (typed as T) and returns the text it writes. A
		/// compiled template is kept under cacheName (or, when that is null, under its own text) and reused for the same
		/// model type.
		/// </summary>
		public static string Parse<T>(string razorTemplate, T model, string cacheName)
		{
			Type modelType = typeof(T);
			if (modelType == typeof(object) && model != null && model.GetType().IsVisible)
			{
				modelType = model.GetType();
			}
			Type templateType = TemplateCompiler.GetTemplateType(razorTemplate, modelType, cacheName);
			ITemplate template = (ITemplate)Activator.CreateInstance(templateType);
			template.SetModel(model);
			return template.Run();
		}
	}
}
