namespace Vector.CANalyzer.NetworkBrowser
{
    /// <summary>
    /// Bus kinds a client offers and FileScanner finds. The BUS_ names are the same values under
    /// the names FileScanner uses.
    /// </summary>
    public enum BusType
    {
        NoBus,
        CAN,
        FlexRay,
        Ethernet,
        BUS_CAN = CAN,
        BUS_FLEXRAY = FlexRay,
        BUS_ETHERNET = Ethernet
    }
}
