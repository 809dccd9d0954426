namespace Velnotia.CrossPromo {
    /// <summary>
    /// Where the promo window is asked for; passed to CrossPromoController.ShowPromoWindow.
    /// </summary>
    public static class CP_Location {
        // At game start.
        public const int ONSTART = 0;
    }
}
