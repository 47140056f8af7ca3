/*
 * Passes an exception's message and stack trace to WriteLine, and, if asked, those of each inner
 * exception in turn.
 */
using System;


namespace JaldeMex.GatewayServiceHosting
{
   public static class ServiceDebugger
    {
       public static void WriteLine(string line)
       { 
       }
 
       public static void WriteExceptionAndStackTrace(Exception exception, bool writeInnerExceptions)
       {
           Exception ex = exception;
           while (ex != null)
           {
               WriteLine(ex.Message);
               WriteLine(ex.StackTrace.ToString());
 
               // When false, only the outer exception is written; otherwise the loop follows
               // InnerException until it reaches null.
               if(!writeInnerExceptions)
                   break;
               else
                   ex =ex.InnerException;
           }          
       }
    }
}
