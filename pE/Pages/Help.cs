/*
 * Turns plain help text into paragraphs. The text is split into paragraphs at blank lines, each
 * paragraph into trimmed lines joined by br, and each line is rendered by AddLine as an image, a
 * link, or text with bold spans. The text is only ever added as content or attribute values, so
 * the renderer escapes it.
 */
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace pE.Pages
{
    /// <summary>
    /// Renders a help text: blank lines part the paragraphs; **bold** and &lt;b&gt;bold&lt;/b&gt;
    /// become bold spans; a line that is only an image path becomes an image, a line that is only a
    /// URL a link. All other text is rendered as text, never as markup.
    /// </summary>
    public class Help : ComponentBase
    {
        [Parameter] public string? DocumentBody { get; set; }
        [Parameter] public string? Language { get; set; }

        /// <summary>
        /// The lazy .+? ends each bold span at the nearest closing marker, so "**a** and **b**"
        /// gives two matches; group 1 holds the ** form and group 2 holds the &lt;b&gt; form.
        /// </summary>
        private static readonly Regex Bold = new(@"\*\*(.+?)\*\*|<b>(.+?)</b>");
        /// <summary>
        /// Matching is case-insensitive, so "Shot.PNG" also counts as an image.
        /// </summary>
        private static readonly string[] ImageEndings = { ".gif", ".png", ".jpg", ".jpeg", ".webp", ".svg" };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "help");
            builder.AddAttribute(2, "lang", Language);
            // Carriage returns are dropped so Windows line ends split the same way, and a line
            // holding only whitespace also separates paragraphs; null DocumentBody renders an
            // empty div.
            foreach (string paragraph in Regex.Split((DocumentBody ?? string.Empty).Replace("\r", string.Empty), @"\n\s*\n"))
            {
                // Lines are trimmed and empty ones dropped, so a paragraph of only spaces produces
                // no p element.
                var lines = paragraph.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
                if (lines.Count == 0)
                    continue;
                builder.OpenElement(3, "p");
                builder.AddAttribute(4, "dir", "auto");
                for (int i = 0; i < lines.Count; i++)
                {
                    if (i > 0)
                    {
                        builder.OpenElement(5, "br");
                        builder.CloseElement();
                    }
                    // The region lets AddLine reuse its sequence numbers for every line without
                    // clashing with this method's numbers.
                    builder.OpenRegion(6);
                    AddLine(builder, lines[i]);
                    builder.CloseRegion();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private static void AddLine(RenderTreeBuilder builder, string line)
        {
            // Only a line with no whitespace can become an image or link; "see a.png" stays text.
            bool oneWord = !line.Any(char.IsWhiteSpace);
            if (oneWord && ImageEndings.Any(e => line.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
            {
                builder.OpenElement(0, "img");
                builder.AddAttribute(1, "src", line);
                builder.AddAttribute(2, "class", "img-fluid");
                builder.AddAttribute(3, "alt", string.Empty);
                builder.CloseElement();
            }
            else if (oneWord && (line.StartsWith("https://") || line.StartsWith("http://")))
            {
                builder.OpenElement(4, "a");
                builder.AddAttribute(5, "href", line);
                builder.AddAttribute(6, "target", "_blank");
                builder.AddAttribute(7, "rel", "noopener");
                builder.AddContent(8, line);
                builder.CloseElement();
            }
            else
            {
                // at marks where the unconsumed text starts. For "a **b** c" the loop emits "a ",
                // then bold "b", leaving at = 7, and the tail " c" follows.
                int at = 0;
                foreach (Match m in Bold.Matches(line))
                {
                    builder.AddContent(9, line.Substring(at, m.Index - at));
                    builder.OpenElement(10, "b");
                    builder.AddContent(11, m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
                    builder.CloseElement();
                    at = m.Index + m.Length;
                }
                // The text after the last match, or the whole line when nothing matched; an
                // unpaired "**" stays literal.
                builder.AddContent(12, line.Substring(at));
            }
        }
    }
}
