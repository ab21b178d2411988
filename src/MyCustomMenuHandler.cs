using CefSharp;

namespace TorvaVel
{
    // The portal page gets no right-click menu.
    public class MyCustomMenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IMenuModel model)
        {
            model.Clear();
        }
    }
}
