/*
 * Shares callbacks between parts of the program through public static delegate fields, one per
 * notification kind, so any code can set a handler and any other can raise it.
 */
namespace AdminConsolCS.Common
{
    public static class CallBacks
    {
        public delegate void callbackAddReaderEvent(bool val);
        public delegate void callbackPhReaderChangesEvent(bool val);
        public delegate void callbackLReaderChangesEvent();
        public delegate void callbackSubscribeEvent(bool val);
        public delegate void callbackDescriptionEvent(string param, string description);
        public delegate void callbackMessageWindowOpenCloseEvent(string readerName);

        /// <summary>
        /// Assigning with = replaces an earlier handler and += chains them. Raising a field that
        /// was never set throws NullReferenceException, so callers must check it first.
        /// </summary>
        public static callbackAddReaderEvent callbackAddReaderEventHandler;
        public static callbackPhReaderChangesEvent callbackPhReaderChangesEventHandler;
        public static callbackLReaderChangesEvent callbackLReaderChangesEventHandler;
        public static callbackSubscribeEvent callbackSubscribeEventHandler;
        public static callbackDescriptionEvent callbackDescriptionEventHandler;
        public static callbackMessageWindowOpenCloseEvent callbackMessageWindowOpenCloseEventHandler;

    }
}
