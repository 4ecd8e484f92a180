/*
 * Contract for parent records: a Has check, the parent list and an int-returning Test.
 */
using System.Collections.Generic;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Interfaces.Users
{
    public interface IParent
    {
        #region Methods (3) 

        // Public Methods (3) 

        bool Has();

        List<Parent> Parents();

        int TestParents();

        #endregion Methods 
    }
}
