/*
 * A network entry exposing its name and bus type.
 */
namespace Vector.CANalyzer.NetworkBrowser
{
    public interface INetworkItem
    {
        string Name { get; }
        BusType Bus { get; }
    }
}
