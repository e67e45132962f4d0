/// <summary>
/// Ten menu identifiers, then all and none, valued implicitly from zero in declaration order.
/// </summary>
public enum MenuReference {
    main,
    pause,
    upgrades,
    shop,
    challenges,
    options,
    merch,
    
    needmoney,
    endGame,
    ui,
    
    all,
    none,
}
