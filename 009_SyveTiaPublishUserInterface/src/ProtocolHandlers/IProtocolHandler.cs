namespace SyveTia.Publish.UserInterface.ProtocolHandlers
{
}
