using System;

namespace Models.DBModels
{
    /// <summary>
    /// What a business call returns: whether it worked, the message for the user, and the data it
    /// produced. Data is the first of the data values, ArrayData all of them in the order given;
    /// when Data is a number it is also iRetValue.
    /// </summary>
    [Serializable]
    public class BusunessResult
    {
        public BusunessResult()
        { }

        public BusunessResult(bool success, string message, params object[] data)
        {
            Success = success;
            Message = message;
            ArrayData = data;
            if (data != null && data.Length > 0)
            {
                Data = data[0];
            }
        }

        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
        public object[] ArrayData { get; set; }
        /// <summary>
        /// A status code returned as the data value (e.g. 1 = the member exists), read by callers as a number.
        /// </summary>
        public int iRetValue { get { return Data is int ? (int)Data : 0; } }
    }
}
