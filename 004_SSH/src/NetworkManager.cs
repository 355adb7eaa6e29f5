/*
 * Holds no state or behaviour; its constructor does nothing.
 */
namespace SSH
{
    class NetworkManager
    {
        public NetworkManager()
        { }

    }
}
