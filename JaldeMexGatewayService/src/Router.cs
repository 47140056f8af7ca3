/*
 * Holds two integer router settings, NumberOfSubnets and EnableParallelRouting, as data contract
 * members.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.GatewayService
{
    [DataContract]
    public class Router
    {
        [DataMember]
        public Int32 NumberOfSubnets { get; set; }

        [DataMember]
        public Int32 EnableParallelRouting { get; set; }
    }
}
