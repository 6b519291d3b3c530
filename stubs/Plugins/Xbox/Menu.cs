// Stand-in for the Xbox One plugin samples' menu framework (IMenu, Menu, MenuLayout). The samples'
// menu (the host's part) lays a screen's buttons out each frame through IMenu.HandleMenu, giving
// the layout the focused button and whether it is pressed; only an enabled button takes a press.
using System.Collections.Generic;

public interface IMenu
{
    void HandleMenu(MenuLayout layout, Menu self);
}

public class Menu
{
}

public class MenuLayout
{
    int buttonCount;
    int index;
    readonly int focus;
    readonly bool press;

    // The buttons laid out, as shown: "> " marks the focused one
    public readonly List<string> Buttons = new List<string>();

    public MenuLayout(int focus, bool press)
    {
        this.focus = focus;
        this.press = press;
    }

    public void Update(int buttonCount)
    {
        this.buttonCount = buttonCount;
    }

    public bool AddButtonWithIndex(string text, bool enabled)
    {
        bool pressed = press && enabled && index == focus;
        Buttons.Add((index == focus ? "> " : "") + text + (enabled ? "" : " (disabled)"));
        index++;
        return pressed;
    }
}
