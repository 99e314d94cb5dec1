/*
 * Shows raw Bgr24 video frames from native code in a WPF Image, and hands that code plain function
 * pointers to reach it. Native code calls the GetParameters pointer to learn the version, the
 * current size and two more pointers: one delivers frames, one registers a resolution-changed
 * callback. Both entry points may run on any thread, so each one blocks on Dispatcher.Invoke until
 * the UI thread has done the work. Frames are copied into the current WriteableBitmap. A small
 * list of recently used bitmaps is kept so that a return to an earlier size can reuse a bitmap
 * instead of allocating one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace CallaLia
{
    // a WPF類別: 一個畫面影像的顯示單元（繼承Image)
    public class NortaTo : Image
    {
        /// <summary>
        /// Initial capacity of the bitmap list, and the limit CheckBuffer keeps the list to.
        /// </summary>
        protected const int m_nBitmaps = 4;
        /// <summary>
        /// Opaque context stored with the native resolution callback and passed back to it on every
        /// size change.
        /// </summary>
        protected IntPtr m_pCallbackResolutionChangedContext;
        protected List<WriteableBitmap> m_WriteableBitmaps;
        protected WriteableBitmap m_CurrentBitmap;
        protected uint m_unVideoFrameWidth;
        protected uint m_unVideoFrameHeight;
        
        /// <summary>
        /// These delegates are kept in members so they stay reachable while native code holds the
        /// function pointers made from them.
        /// </summary>
        public GetParametersDelegate m_GetParametersDelegate { get; protected set; }
        public IntPtr m_pNortaToSettings { get; protected set; }
        public RendererDeliverFrameDelegate m_RendererDeliverFrameDelegate { get; protected set; }
        public RendererSetCallbackDelegate m_RendererSetCallbackDelegate { get; protected set; }
        public CallbackResolutionChangedDelegate m_CallbackResolutionChangedDelegate { get; protected set; }

        // Declare a delegate type for processing a user event:
        public delegate void CallbackResolutionChangedDelegate(IntPtr pContext, int nHeight, int nWidth);
        /// <summary>
        /// This one and SetCallbackDelegate are the UI-thread bodies, while the Renderer delegates
        /// are the native-facing entry points that forward to them.
        /// </summary>
        public delegate bool DeliverFrameDelegate(ref IntPtr pInBuffer, int nStride, int nWidth, int nHeight);
        public delegate void FrameSizeChangedEventHandler(uint unNewWidth, uint unNewHeight);
        public delegate bool GetParametersDelegate(ref long lVersion,ref long lWidth, ref long lHeight, ref long lRendererDeliverFrameDelegate, ref long lRendererSetCallbackDelegate);
        public delegate bool RendererDeliverFrameDelegate(ref IntPtr pInBuffer, int nStride, int nWidth, int nHeight);
        public delegate bool RendererSetCallbackDelegate(int nCallbackID, IntPtr pCallback, IntPtr pContext);
        public delegate bool SetCallbackDelegate(etCallbackTypes nCallbackID, IntPtr pCallback, IntPtr pContext);
        public enum etCallbackTypes
        {
            eCallbackTypeResolutionChanged = 0
        }

        // Declare the event.
        public event FrameSizeChangedEventHandler FrameSizeChangedEvent;

        protected SetCallbackDelegate m_setCallbackDelegate;
        protected DeliverFrameDelegate m_deliverFrameDelegate;
        protected IntPtr m_pRendererDeliverFrameDelegate;
        protected IntPtr m_pRendererSetCallbackDelegate;
        protected SizeChangedEventHandler m_SizeChangedEventHandler;
        protected long m_lVersion = 65537; // Initial  version number at the time of release.


        public NortaTo()
            : base()
        {
            // Function pointers are taken once here, so the same addresses are reported by every
            // GetParameters call.
            m_RendererDeliverFrameDelegate = new RendererDeliverFrameDelegate(RendererDeliverFrameImplementation);
            m_RendererSetCallbackDelegate = new RendererSetCallbackDelegate(RendererSetCallbackImplementation);
            m_pRendererDeliverFrameDelegate = Marshal.GetFunctionPointerForDelegate(m_RendererDeliverFrameDelegate);
            m_pRendererSetCallbackDelegate = Marshal.GetFunctionPointerForDelegate(m_RendererSetCallbackDelegate);

            m_GetParametersDelegate = new GetParametersDelegate(GetParametersImplementation);
            m_pNortaToSettings = Marshal.GetFunctionPointerForDelegate(m_GetParametersDelegate);

            // WPF's default Width and Height are NaN, which does not equal zero, so this throws
            // only when a size of exactly zero was set before construction.
            if (Width == 0 || Height == 0)
            {
                throw new NortaToInvalidSizeException();
            }

            m_WriteableBitmaps = new List<WriteableBitmap>(m_nBitmaps);
            // A 320x180 placeholder, so the first frame at another size goes through CheckBuffer's
            // swap and this bitmap moves into the list.
            m_CurrentBitmap = new WriteableBitmap(320, 180, 96, 96, PixelFormats.Bgr24, null);
            m_SizeChangedEventHandler = new SizeChangedEventHandler(SizeChangedEventHandler);
            m_setCallbackDelegate = new SetCallbackDelegate(SetCallbackImplementation);
            m_deliverFrameDelegate = new DeliverFrameDelegate(DeliverFrameImplementation); 
        }

        /// <summary>
        /// Runs on the UI thread. It fails without copying anything if CheckBuffer could not supply
        /// a bitmap of the frame's size.
        /// </summary>
        protected bool DeliverFrameImplementation(ref IntPtr pInBuffer, int nStride, int nWidth, int nHeight)
        {
            bool bReturn = true;
            bReturn = CheckBuffer((uint)nWidth, (uint)nHeight);
            if (bReturn)
            {
                // Copies PixelHeight rows of nStride bytes, so the buffer must hold at least that
                // much. For example, 360 rows with a 1920-byte stride need 691200 bytes.
                int cbBufferSize = (int)(m_CurrentBitmap.PixelHeight * nStride);
                Int32Rect sourceRect = new Int32Rect(0, 0, m_CurrentBitmap.PixelWidth, m_CurrentBitmap.PixelHeight);
                m_CurrentBitmap.Lock();
                m_CurrentBitmap.WritePixels(sourceRect, pInBuffer, cbBufferSize, nStride);
                m_CurrentBitmap.Unlock();
                // Assigns Source only when the bitmap was swapped, so same-size frames just update
                // pixels in place.
                if (Source != m_CurrentBitmap)
                {
                    Source = m_CurrentBitmap;
                }
            }
            return bReturn;
        }

        protected bool RendererDeliverFrameImplementation(ref IntPtr pOutBuffer, int nStride, int nWidth, int nHeight)
        {
            bool bReturn = true;
            try
            {
                // Blocks the native caller until the UI thread finishes the copy. Only a
                // NullReferenceException is turned into false; any other exception propagates to
                // the caller.
                bReturn = (bool)this.Dispatcher.Invoke(m_deliverFrameDelegate, DispatcherPriority.Render, new object[] { pOutBuffer, nStride, nWidth, nHeight });
            }
            catch (NullReferenceException)
            {
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// The callback ID comes from native code as an int. Any value other than the
        /// resolution-changed type returns false and changes nothing.
        /// </summary>
        protected bool SetCallbackImplementation(etCallbackTypes eCallbackType, IntPtr pCallback, IntPtr pContext)
        {
            bool bReturn = true;
            switch (eCallbackType)
            {
                case etCallbackTypes.eCallbackTypeResolutionChanged:
                    // A zero pointer unregisters: it clears the delegate and detaches the
                    // SizeChanged handler.
                    if (pCallback == IntPtr.Zero)
                    {
                        m_CallbackResolutionChangedDelegate = null;
                        SizeChanged -= m_SizeChangedEventHandler;
                    }
                    else
                    {
                        m_CallbackResolutionChangedDelegate = (CallbackResolutionChangedDelegate) Marshal.GetDelegateForFunctionPointer(pCallback, typeof(CallbackResolutionChangedDelegate));
                        m_pCallbackResolutionChangedContext = pContext;
                        // Each non-zero registration adds the handler again, so two registrations
                        // call the callback twice per resize, and one zero call removes only one
                        // subscription.
                        this.SizeChanged += m_SizeChangedEventHandler;
                    }
                    break;
                default:
                    bReturn = false;
                    break;
            }
            return bReturn; 
        }

        protected bool RendererSetCallbackImplementation( int nCallbackID,  IntPtr pCallback,  IntPtr pContext)
        {
            bool bReturn = true;
            try
            {
                bReturn = (bool)this.Dispatcher.Invoke(m_setCallbackDelegate, DispatcherPriority.Render, new object[] { (etCallbackTypes)nCallbackID, pCallback, pContext });
            }
            catch (NullReferenceException)
            {
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reports the rendered size, truncated to int, with height before width as the native
        /// callback signature orders them.
        /// </summary>
        protected void SizeChangedEventHandler(object sender, EventArgs e)
        {
            if(m_CallbackResolutionChangedDelegate!=null)
            {
                m_CallbackResolutionChangedDelegate(m_pCallbackResolutionChangedContext, (int)ActualHeight, (int)ActualWidth);
            }
        }

        /// <summary>
        /// Swaps in a bitmap of the new size and pushes the old current bitmap to the front of the
        /// list, so the list runs from most to least recently used. It returns false only when
        /// allocation runs out of memory.
        /// </summary>
        protected bool CheckBuffer(uint unNewWidth, uint unNewHeight)
        {
            bool bReturn = true;
            if (unNewWidth != m_CurrentBitmap.PixelWidth || unNewHeight != m_CurrentBitmap.PixelHeight)
            {
                WriteableBitmap writeableBitmapNew = null;
                int nIndex;
                // Looks for a cached bitmap of exactly this size. If none matches, nIndex ends
                // equal to Count.
                for (nIndex = 0; nIndex < m_WriteableBitmaps.Count; nIndex++)
                {
                    if (m_WriteableBitmaps[nIndex].PixelHeight == unNewHeight && m_WriteableBitmaps[nIndex].PixelWidth == unNewWidth)
                    {
                        break;
                     }
                }
                if (nIndex >= m_WriteableBitmaps.Count)
                {
                    try
                    {
                        writeableBitmapNew = new WriteableBitmap((int)unNewWidth, (int)unNewHeight, 96, 96, PixelFormats.Bgr24, null);
                    }
                    catch (System.OutOfMemoryException)
                    {
                        bReturn = false;
                    }
                }
                else
                {
                    writeableBitmapNew = m_WriteableBitmaps[nIndex];
                    // Taking the match out of the list leaves room, so the eviction below does not
                    // happen on a reuse.
                    m_WriteableBitmaps.Remove(writeableBitmapNew);
                }
                if (bReturn)
                {
                    // Evicts the least recently used bitmap before inserting, so the list never
                    // grows past four. For example, with four cached bitmaps and a new 1280x720
                    // frame, the last entry is dropped.
                    if (m_WriteableBitmaps.Count == m_WriteableBitmaps.Capacity)
                    {
                        m_WriteableBitmaps.RemoveAt(m_WriteableBitmaps.Count - 1);
                    }
                    m_WriteableBitmaps.Insert(0, m_CurrentBitmap);
                    m_CurrentBitmap = writeableBitmapNew;
                    
                    // Raised on the UI thread, with the new frame size rather than the control's
                    // size.
                    if (FrameSizeChangedEvent != null)
                        FrameSizeChangedEvent(unNewWidth, unNewHeight);
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Called by native code on any thread. Width and Height are read through the dispatcher
        /// because WPF properties belong to the UI thread.
        /// </summary>
        protected bool GetParametersImplementation(ref long lVersion, ref long lWidth, ref long lHeight, ref long lRendererDeliverFrameDelegate, ref long lRendererSetCallbackDelegate)
        {
            long versionTmp=0;
            long heightTmp = 0;
            long widthTmp = 0;

            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                       new ThreadStart(delegate {
                        versionTmp = m_lVersion;
                        // An explicitly set size wins; a NaN (auto) size falls back to the
                        // laid-out ActualHeight. The cast truncates, so 359.7 becomes 359.
                        heightTmp = (long)(double.IsNaN(Height) ? ActualHeight : Height);
                        widthTmp = (long)(double.IsNaN(Width) ? ActualWidth : Width);
            } ));

            lHeight = heightTmp;
            lWidth = widthTmp;
            lVersion = versionTmp;
            // The pointers are returned as 64-bit integers. They stay valid while this object
            // keeps the delegates in its members.
            lRendererDeliverFrameDelegate = (long)m_pRendererDeliverFrameDelegate;
            lRendererSetCallbackDelegate = (long)m_pRendererSetCallbackDelegate;
            return true;
        }

    }
}
