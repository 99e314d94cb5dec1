/*
 * Classifies a plain Exception and reads its internal code and message through one interface.
 */
using System;


namespace LyncAddin.LyncNativeInterfaces
{
    public interface ILException
    {
        bool IsLyncClientException(Exception e);
        bool IsNotSignedInException(Exception e);
        bool IsItemNotFoundException(Exception e);
        uint GetInternalCode(Exception e);
        string GetMessage(Exception e);
    }
}
