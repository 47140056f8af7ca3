using System;
using System.Collections.Generic;


namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Treats gateways as equal by Path and Status only, which detects a change of binary or
    /// service state.
    /// </summary>
    public class CurrentGatewayComparer : IEqualityComparer<CurrentGateway>
    {


        /// <summary>
        /// Both Path and Status are used in hashing too, so equal items always hash the same.
        /// </summary>
        public bool Equals(CurrentGateway x, CurrentGateway y)
        {
            //Check whether the compared objects reference the same data.
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null.
            if (x == null || y == null)
                return false;

            //Check whether the products' properties are equal.
            return x.Path == y.Path && x.Status == y.Status;
            
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.

        public int GetHashCode(CurrentGateway obj)
        {
            //Check whether the object is null
            if (obj == null) return 0;

            //Get hash code for the Status field if it is not null.
            int hashStatus = obj.Status == null ? 0 : obj.Status.GetHashCode();

            //Get hash code for the Path field if it is not null.
            int hashPath = obj.Path == null ? 0 : obj.Path.GetHashCode();

            //Calculate the hash code for the product.
            return hashStatus ^ hashPath;
        }
    }
}
