/*
 * Contract for the same five group kinds as IMembers, with Has, Test and list methods, but with
 * list types from the Data namespaces. It also offers Members(), which hands out the IMembers view
 * of membership.
 */
using System.Collections.Generic;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Groups;

namespace FrogExtractorLibrary.Interfaces
{
    public interface IGroups
    {
        #region Methods (16) 

        // Public Methods (16) 

        FrogExtractorLibrary.Interfaces.Groups.IMembers Members();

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
    }
}
