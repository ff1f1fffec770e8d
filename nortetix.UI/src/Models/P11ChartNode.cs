using System.Collections.Generic;

namespace nortetix.UI.Models
{
    /// <summary>
    /// A tree of chart options or styles. Each key is a JSON property; a child node serializes as
    /// a nested JSON object.
    /// </summary>
    public class P11ChartNode : Dictionary<string, object>
    {
        /// <summary>
        /// Sets a value at a dotted path, e.g. "scales.x.ticks.font.size", creating the nodes on
        /// the way.
        /// </summary>
        public void Set(string path, object value)
        {
            var keys = path.Split('.');
            var node = this;
            foreach (var key in keys[..^1])
            {
                if (!node.TryGetValue(key, out var child) || child is not P11ChartNode next)
                {
                    next = new P11ChartNode();
                    node[key] = next;
                }
                node = next;
            }
            node[keys[^1]] = value;
        }
    }
}
