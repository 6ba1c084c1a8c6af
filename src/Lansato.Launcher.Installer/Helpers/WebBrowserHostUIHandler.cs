/*
 * Customizes a WPF WebBrowser's MSHTML document through the COM IDocHostUIHandler interface. The
 * constructor subscribes to two browser events. After each document load, the handler is
 * registered on that document through ICustomDoc. After each navigation, reflection reaches the
 * private ActiveX browser object and sets its Silent property. MSHTML then calls the interface
 * methods back and reads the two public properties at call time, so a change to them applies to
 * later callbacks and later navigations.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Controls;

namespace Lansato.Launcher.Installer.Helpers
{
    /// <summary>
    /// Hosts the document UI of a WebBrowser: the context menu is shown only when enabled, the host
    /// flags come from HostUIFlags, and script error dialogs are kept silent when suppressed.
    /// </summary>
    public class WebBrowserHostUIHandler : WebBrowserHostUIHandler.IDocHostUIHandler
    {
        /// <summary>
        /// These are HRESULTs returned to MSHTML. For most callbacks, S_OK means the host handled
        /// the request and S_FALSE asks MSHTML to apply its default.
        /// </summary>
        private const int S_OK = 0;
        private const int S_FALSE = 1;
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        public bool IsWebBrowserContextMenuEnabled { get; set; }
        public bool ScriptErrorsSuppressed { get; set; }

        public WebBrowserHostUIHandler(WebBrowser browser)
        {
            if (browser == null)
                throw new ArgumentNullException(nameof(browser));

            // The handler is attached to each loaded document, and Silent is set on the underlying
            // ActiveX browser once it exists.
            browser.LoadCompleted += (s, e) => (browser.Document as ICustomDoc)?.SetUIHandler(this);
            // This runs after every navigation, so a change to ScriptErrorsSuppressed takes effect
            // from the next navigation onward.
            browser.Navigated += (s, e) =>
            {
                // AxIWebBrowser2 is a non-public member of the WPF WebBrowser. If it is absent or
                // the ActiveX object is not yet created, the null checks make this step do
                // nothing.
                var activeX = typeof(WebBrowser).GetProperty("AxIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(browser);
                activeX?.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, activeX, new object[] { ScriptErrorsSuppressed });
            };
        }

        /// <summary>
        /// S_OK tells MSHTML the host dealt with the menu, so nothing appears; S_FALSE lets MSHTML
        /// show its default context menu.
        /// </summary>
        int IDocHostUIHandler.ShowContextMenu(int dwID, IntPtr ppt, IntPtr pcmdtReserved, IntPtr pdispReserved)
            => IsWebBrowserContextMenuEnabled ? S_FALSE : S_OK;

        int IDocHostUIHandler.GetHostInfo(ref DocHostUIInfo pInfo)
        {
            // Only dwFlags is written; cbSize and the other fields keep whatever MSHTML passed in.
            pInfo.dwFlags = (int)(HostUIFlags.NO3DBORDER | HostUIFlags.DISABLE_HELP_MENU | HostUIFlags.THEME | HostUIFlags.DPI_AWARE);
            return S_OK;
        }

        /// <summary>
        /// S_FALSE lets MSHTML show its own menus and toolbars.
        /// </summary>
        int IDocHostUIHandler.ShowUI(int dwID, IntPtr activeObject, IntPtr commandTarget, IntPtr frame, IntPtr doc) => S_FALSE;
        int IDocHostUIHandler.HideUI() => S_OK;
        int IDocHostUIHandler.UpdateUI() => S_OK;
        int IDocHostUIHandler.EnableModeless(int fEnable) => S_OK;
        int IDocHostUIHandler.OnDocWindowActivate(int fActivate) => S_OK;
        int IDocHostUIHandler.OnFrameWindowActivate(int fActivate) => S_OK;
        int IDocHostUIHandler.ResizeBorder(IntPtr prcBorder, IntPtr pUIWindow, int fFrameWindow) => S_OK;
        /// <summary>
        /// S_FALSE leaves every key press to MSHTML's normal handling.
        /// </summary>
        int IDocHostUIHandler.TranslateAccelerator(IntPtr lpMsg, IntPtr pguidCmdGroup, int nCmdID) => S_FALSE;
        int IDocHostUIHandler.GetOptionKeyPath(out IntPtr pchKey, int dw) { pchKey = IntPtr.Zero; return S_FALSE; }
        int IDocHostUIHandler.GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget) { ppDropTarget = IntPtr.Zero; return E_NOTIMPL; }
        /// <summary>
        /// E_NOTIMPL with a null pointer means scripts get no host object through window.external.
        /// </summary>
        int IDocHostUIHandler.GetExternal(out IntPtr ppDispatch) { ppDispatch = IntPtr.Zero; return E_NOTIMPL; }
        /// <summary>
        /// S_FALSE with a null output means MSHTML uses the URL unchanged.
        /// </summary>
        int IDocHostUIHandler.TranslateUrl(int dwTranslate, IntPtr pchURLIn, out IntPtr ppchURLOut) { ppchURLOut = IntPtr.Zero; return S_FALSE; }
        int IDocHostUIHandler.FilterDataObject(IntPtr pDO, out IntPtr ppDORet) { ppDORet = IntPtr.Zero; return S_FALSE; }

        /// <summary>
        /// Field order and types follow the native DOCHOSTUIINFO layout; reordering them would make
        /// MSHTML read the wrong bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DocHostUIInfo
        {
            public int cbSize;
            public int dwFlags;
            public int dwDoubleClick;
            public IntPtr pchHostCss;
            public IntPtr pchHostNS;
        }

        /// <summary>
        /// Methods must stay in the native vtable order. PreserveSig makes each method return its
        /// HRESULT instead of throwing.
        /// </summary>
        [ComImport, Guid("bd3f23c0-d43e-11cf-893b-00aa00bdce1a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDocHostUIHandler
        {
            [PreserveSig] int ShowContextMenu(int dwID, IntPtr ppt, IntPtr pcmdtReserved, IntPtr pdispReserved);
            [PreserveSig] int GetHostInfo(ref DocHostUIInfo pInfo);
            [PreserveSig] int ShowUI(int dwID, IntPtr activeObject, IntPtr commandTarget, IntPtr frame, IntPtr doc);
            [PreserveSig] int HideUI();
            [PreserveSig] int UpdateUI();
            [PreserveSig] int EnableModeless(int fEnable);
            [PreserveSig] int OnDocWindowActivate(int fActivate);
            [PreserveSig] int OnFrameWindowActivate(int fActivate);
            [PreserveSig] int ResizeBorder(IntPtr prcBorder, IntPtr pUIWindow, int fFrameWindow);
            [PreserveSig] int TranslateAccelerator(IntPtr lpMsg, IntPtr pguidCmdGroup, int nCmdID);
            [PreserveSig] int GetOptionKeyPath(out IntPtr pchKey, int dw);
            [PreserveSig] int GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget);
            [PreserveSig] int GetExternal(out IntPtr ppDispatch);
            [PreserveSig] int TranslateUrl(int dwTranslate, IntPtr pchURLIn, out IntPtr ppchURLOut);
            [PreserveSig] int FilterDataObject(IntPtr pDO, out IntPtr ppDORet);
        }

        /// <summary>
        /// SetUIHandler is declared alone as the first slot after IUnknown; adding a method above
        /// it would shift that slot.
        /// </summary>
        [ComImport, Guid("3050f3f0-98b5-11cf-bb82-00aa00bdce0b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ICustomDoc
        {
            void SetUIHandler(IDocHostUIHandler pUIHandler);
        }
    }
}
