// Stand-in for the Xbox One plugin samples' menu framework (IMenu, Menu, MenuLayout). Nothing in
// the game drives a menu, so no button of a layout is ever pressed.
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

    public void Update(int buttonCount)
    {
        this.buttonCount = buttonCount;
    }

    public bool AddButtonWithIndex(string text, bool enabled)
    {
        return false;
    }
}
