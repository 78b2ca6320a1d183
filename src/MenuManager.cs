using UnityEngine;

public class MenuManager : SingeltonBase<MenuManager>
{
    // The menus in the order they are passed through, and the index of the open one.
    public GameObject[] menus;
    public int currentMenu;

    public void SwitchNextMenu()
    {
        SwitchMenu(currentMenu + 1);
    }

    public void SwitchPreviousMenu()
    {
        SwitchMenu(currentMenu - 1);
    }

    private void SwitchMenu(int index)
    {
        menus[currentMenu].SetActive(false);
        currentMenu = index;
        menus[currentMenu].SetActive(true);
    }
}
