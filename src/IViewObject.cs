using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PortfolioFileProcessor
{
    /// <summary>
    /// OLE's IViewObject, through which a loaded page draws itself onto a device context. Only
    /// Draw, the first method after IUnknown's, is declared.
    /// </summary>
    [ComImport, Guid("0000010d-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IViewObject
    {
        void Draw(uint dwDrawAspect, int lindex, IntPtr pvAspect, IntPtr ptd, IntPtr hdcTargetDev, IntPtr hdcDraw, ref Rectangle lprcBounds, ref Rectangle lprcWBounds, IntPtr pfnContinue, uint dwContinue);
    }
}
