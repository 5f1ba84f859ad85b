/*
 * A counted lookup of protocol handlers by string key, with a check for whether a key is
 * registered.
 */
using System;
namespace SyveTia.Publish.UserInterface.ProtocolHandlers
{
    public interface IProtocolRegistry
    {
        bool ContainsProtocolHandler( String key );
        Core.PluginSDK.IProtocolHandler GetHandler( String key );
        int Count { get; }
    }
}
