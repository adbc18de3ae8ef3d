using System;

namespace Common
{
    /// <summary> 中国农历异常类。 </summary>
    [Serializable]
    public class ChineseCalendarException : Exception
    {
        /// <summary> 构造 <see cref="ChineseCalendarException"/> 实例。 </summary>
        public ChineseCalendarException(string msg)
            : base(msg)
        {
        }

        /// <summary> 构造 <see cref="ChineseCalendarException"/> 实例。 </summary>
        public ChineseCalendarException()
            : base()
        {
        }

        /// <summary> 构造 <see cref="ChineseCalendarException"/> 实例。 </summary>
        public ChineseCalendarException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary> 构造 <see cref="ChineseCalendarException"/> 实例。 </summary>
        protected ChineseCalendarException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
