/*
 * Renders models to printer text through DotLiquid templates, passing "liquid" to the base
 * renderer, and parses each template only once while its text stays the same. The first instance
 * registers the loc tag, the Cut tag and the TextFilter filters on DotLiquid's global Template
 * class. Later instances skip that step, so every renderer keeps using the first instance's
 * localizer. The Cut tag and the PrintQr filter write brace-wrapped markers into the output text
 * rather than device commands.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using DotLiquid;
using Microsoft.Extensions.Localization;

using Sydatra.Hardware.Files;

namespace Sydatra.Hardware.Printers
{
  public class DotLiquidDocumentRenderer : TextDocumentRenderer
  {
    /// <summary>
    /// Static, so registration runs once per process rather than once per renderer; the flag is
    /// checked and set with no lock.
    /// </summary>
    private static bool _inited;
    /// <summary>
    /// Cache of parsed templates for this instance, keyed by model type and the template text's
    /// hash.
    /// </summary>
    private readonly Dictionary<string, Template> _templates = new();

    public DotLiquidDocumentRenderer(FileProvider fileProvider, IStringLocalizer stringLocalizer)
      : base(fileProvider, "liquid")
    {
      if (!_inited)
      {
        _inited = true;

        Template.RegisterTagFactory(new LocTagFactory(stringLocalizer));
        Template.RegisterTagFactory(new CutTagFactory());

        // Filters
        Template.RegisterFilter(typeof(TextFilter));
      }
    }
    private async Task<Template> LoadTemplateAsync<T>()
    {
      var content = await ReadTemplate<T>();
      // Because the key includes the hash of the text, an edited template gets a new key and is
      // parsed again; the entry for the old text stays in the dictionary.
      var hash = content.GetHashCode();

      // For a model type N.Receipt whose text hashes to 12345, the key is "N.Receipt.12345".
      var key = $"{typeof(T).FullName}.{hash}";
      if (!_templates.TryGetValue(key, out var template))
      {
        template = Template.Parse(content);
        _templates[key] = template;
      }

      return template;
    }

    protected override async Task<string> RenderToRawTextAsync<TModel>(TModel model)
    {
      var template = await LoadTemplateAsync<TModel>();
      // The model's public properties become the template's top-level variables.
      return template.Render(Hash.FromAnonymousObject(model));
    }

    private static class TextFilter
    {
      public static string PrintQr(string input)
      {
        // Input " abc " yields "{{ PrintQr abc }}"; a null input throws on Trim.
        return "{{ PrintQr " + input.Trim() + " }}";
      }
    }

    private class LocTagFactory : ITagFactory
    {
      private IStringLocalizer _stringLocalizer;

      public LocTagFactory(IStringLocalizer stringLocalizer)
      {
        _stringLocalizer = stringLocalizer;
      }

      public string TagName => "loc";

      public Tag Create()
        => new LocTag(_stringLocalizer);

      private class LocTag : Tag
      {
        private IStringLocalizer _stringLocalizer;
        private string _text;

        public LocTag(IStringLocalizer stringLocalizer)
        {
          _stringLocalizer = stringLocalizer;
        }

        public override void Initialize(string tagName, string markup, List<string> tokens)
        {
          base.Initialize(tagName, markup, tokens);
          // The trimmed markup is the localizer key, so {% loc Total %} looks up "Total".
          _text = markup.Trim();
        }

        public override void Render(Context context, TextWriter result)
        {
          result.Write((string)_stringLocalizer[_text]);
        }
      }
    }

    private class CutTagFactory : ITagFactory
    {
      /// <summary>
      /// The name is case-sensitive as written, so templates use {% Cut %}.
      /// </summary>
      public string TagName => "Cut";

      public Tag Create()
        => new CutTag();

      private class CutTag : Tag
      {
        public override void Render(Context context, TextWriter result)
        {
          // Writes a literal marker into the text and uses no template context.
          result.Write("{{ Cut }}");
        }
      }
    }
  }
}
