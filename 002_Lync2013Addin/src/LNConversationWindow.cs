/*
 * Wraps a Lync extensibility ConversationWindow behind ILConversationWindow. Size, position, Move,
 * Resize and Close are forwarded straight to the wrapped window. The window handle is fetched once
 * and cached until Close clears it. The minimum height is read from the window's Properties
 * dictionary. Equality and hashing both follow the wrapped window, so two wrappers around the same
 * window count as the same.
 */
using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
   /// <summary>Wraps the native Lync conversation window</summary>
   public class LNConversationWindow : ILConversationWindow
   {
      private const string LOGTAG = "LNConversationWindow: ";

      // Window information key holding the minimum window height
      private const ConversationWindowInformationType MinHeightInformationType = (ConversationWindowInformationType)0x200E0001;

      public ConversationWindow NativeConversationWindow
      {
         get;
         set;
      }

      /// <summary>
      /// Cached native handle. IntPtr.Zero means it has not been fetched yet, and Close resets it
      /// to that.
      /// </summary>
      private IntPtr myHandle = IntPtr.Zero;

      public LNConversationWindow(ConversationWindow con)
      {
         NativeConversationWindow = con;
      }

      public IntPtr Handle
      {
         get
         {
            // Any value at or below zero counts as not fetched. If no window is wrapped, Zero is
            // returned and nothing is logged.
            if (NativeConversationWindow != null && myHandle.ToInt32() <= 0)
            {
               myHandle = NativeConversationWindow.Handle;
               ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Handle: Native Handle set to " + myHandle);
            }
            return myHandle;
         }
      }

      public object NativeObject
      {
         get { return NativeConversationWindow; }
      }

      public void Close()
      {
         NativeConversationWindow.Close();
         myHandle = IntPtr.Zero;
      }

      /// <summary>
      /// Unlike Handle, the size and position properties read the native window on every call and
      /// cache nothing.
      /// </summary>
      public int Width
      {
         get { return NativeConversationWindow.Width; }
      }

      public int Height
      {
         get { return NativeConversationWindow.Height; }
      }

      public int Left
      {
         get { return NativeConversationWindow.Left; }
      }

      public int Top
      {
         get { return NativeConversationWindow.Top; }
      }

      public int MinHeight
      {
         get
         {
            if (NativeConversationWindow != null)
            {
               object minHeight;
               // The TryGetValue result is ignored. A missing key leaves minHeight null, which
               // fails the int test below. For example, a stored 300 returns 300, while a missing,
               // zero or non-int value returns 0.
               NativeConversationWindow.Properties.TryGetValue(MinHeightInformationType, out minHeight);
               if (minHeight is int && (int)minHeight > 0)
               {
                  return (int)minHeight;
               }
            }
            return 0;
         }
      }

      public void Move(int left, int top)
      {
         NativeConversationWindow.Move(left, top);
      }

      public void Resize(int width, int height)
      {
         NativeConversationWindow.Resize(width, height);
      }

      public override bool Equals(object obj)
      {
         // Compares the wrapped windows rather than the wrappers, matching GetHashCode below, so
         // these objects can serve as dictionary or set keys.
         return obj != null && obj is LNConversationWindow && NativeConversationWindow.Equals(((LNConversationWindow)obj).NativeConversationWindow);
      }

      public override int GetHashCode()
      {
         return NativeConversationWindow.GetHashCode();
      }
   } // LNConversationWindow
}
