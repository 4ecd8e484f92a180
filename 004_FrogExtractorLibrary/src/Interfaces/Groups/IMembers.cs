/*
 * Contract for reading group membership of five kinds: teaching, house, other, registration and
 * year. Each kind has a bool Has check, an int-returning Test method and a list getter, and the
 * list types are the member classes from Data.Groups.Members.
 */
using System.Collections.Generic;
using FrogExtractorLibrary.Data.Groups.Members;

namespace FrogExtractorLibrary.Interfaces.Groups
{
    public interface IMembers
    {
        #region Methods (15) 

        // Public Methods (15) 

        bool HasTeaching();
        bool HasHouse();
        bool HasOther();
        bool HasRegistration();
        bool HasYear();

        int TestTeaching();
        int TestHouse();
        int TestOther();
        int TestRegistration();
        int TestYear();

        List<Teaching> Teaching();
        List<House> House();
        List<Other> Other();
        List<Registration> Registration();
        List<Year> Year();

        #endregion Methods 
    } // IMembers
} // namespace FrogExtractorLibrary.Interfaces.Groups
