/*
 * Tracks one floating panel: a string Guid id, an optional payload, and a position starting at 50
 * and 50 while visible. The data constructor sets only the payload.
 */
using System;

namespace nortetix.UI.Models;

public class PanelState<T> : IFloatingPanelState
{
    public string Id { get; set; } = Guid.NewGuid().ToString();
    public T? Data { get; set; }
    public double Top { get; set; } = 50;
    public double Left { get; set; } = 50;
    public bool IsVisible { get; set; } = true;

    public PanelState() { }

    public PanelState(T data)
    {
        Data = data;
    }
}
