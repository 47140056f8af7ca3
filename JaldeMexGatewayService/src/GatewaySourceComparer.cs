using System;
using System.Collections.Generic;


namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Equality by Name, Path, Suggested and Installed; Dependency and subtype fields are ignored.
    /// </summary>
    public class GatewaySourceComparer : IEqualityComparer<GatewaySource>
    {

       
        /// <summary>
        /// The hash uses only Name and Path, a subset of the compared fields, so equal items always
        /// hash the same.
        /// </summary>
        public bool Equals(GatewaySource x, GatewaySource y)
        {
            //Check whether the compared objects reference the same data.
            if (Object.ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null.
            if (x == null || y == null)
                return false;

            //Check whether the products' properties are equal.
            return x.Name == y.Name && x.Path == y.Path && x.Suggested == y.Suggested && x.Installed == y.Installed;
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.

        public int GetHashCode(GatewaySource obj)
        {
            //Check whether the object is null
            if (obj == null) return 0;

            //Get hash code for the Name field if it is not null.
            int hashName = obj.Name == null ? 0 : obj.Name.GetHashCode();

            //Get hash code for the Path field if it is not null.
            int hashPath = obj.Path == null ? 0 : obj.Path.GetHashCode();

            //Calculate the hash code for the product.
            return hashName ^ hashPath;
        }
    }
}
