/// <summary>
/// Six shown-menu states valued zero to five; needMoneyMenuS and needMoneyMenuU are distinct
/// members.
/// </summary>
public enum ShownMenu{
    mainMenu,
    upgradesMenu,
    shopMenu,
    needMoneyMenuS,
    needMoneyMenuU,
    challengesMenu,
}
