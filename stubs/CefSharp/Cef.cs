// Stand-in for CefSharp (Chromium, Windows-only native code, not served here): the settings, events and
// script binding that the launcher uses. The page's calls come as lines on standard input (see JavascriptObjectRepository).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace CefSharp
{
    public static class Cef
    {
        /// <summary>
        /// This stub always returns true and starts nothing, whereas CefSharp's Initialize starts
        /// Chromium's browser process and can return false.
        /// </summary>
        public static bool Initialize(CefSettings settings) => true;
    }

    public class CefSettings
    {
        public string UserAgent { get; set; }

        public Dictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public class BrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }

        public CefState UniversalAccessFromFileUrls { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }

    public interface IMenuModel
    {
        int Count { get; }

        bool Clear();
    }

    public class MenuModel : IMenuModel
    {
        public MenuModel(params string[] labels) => Labels = labels.ToList();

        public List<string> Labels { get; }

        public int Count => Labels.Count;

        public bool Clear()
        {
            Labels.Clear();
            return true;
        }
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IMenuModel model);
    }

    public class JavascriptObjectRepository
    {
        private static readonly Regex CallLine = new Regex(@"^\s*(\w+)\.(\w+)\((.*)\)\s*;?\s*$");
        private static readonly Regex Argument = new Regex(@"""([^""]*)""|'([^']*)'|[^,\s]+");
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        /// <summary>
        /// The async flag and options are ignored and the object is only stored under its name, a
        /// repeated name replacing the earlier object; CefSharp uses the flag to choose how the
        /// page calls the object.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync = false, object options = null) => objects[name] = objectToBind;

        // One line is one call the page makes, e.g. boundAsync.server_select(2, "127.0.0.1:22003").
        internal void Call(string line)
        {
            try
            {
                var call = CallLine.Match(line);
                if (!call.Success || !objects.TryGetValue(call.Groups[1].Value, out var target))
                    throw new ArgumentException("no registered object");
                var args = Argument.Matches(call.Groups[3].Value).Cast<Match>()
                    .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Value).ToArray();
                var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == call.Groups[2].Value && m.GetParameters().Length == args.Length)
                    ?? throw new ArgumentException("no such method");
                method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{line}: {e.GetBaseException().Message}");
            }
        }
    }
}
