/*
 * Binary-serializable base for gun requests. Type resolves the concrete class through
 * RequestTypes, and the SerializationInfo constructor passes deserialization data to
 * BinarySerializableObject.
 */
using System;
using System.Runtime.Serialization;
using SyroLio.Data.Serialization;

namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
    [Serializable]
    public abstract class Request : BinarySerializableObject, IMessage, IRequest
    {
        public Request()
        {
        }

        public Request(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public RequestType Type
        {
            get
            {
                return RequestTypes.GetRequestType(this);
            }
        }
    }
}
