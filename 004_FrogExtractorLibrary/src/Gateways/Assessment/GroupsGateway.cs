/*
 * Abstract base for assessment groups that are offered only on the FrogOS endpoint. Availability
 * also needs school.HasPep() and the subclass's _Has(). Extract keys the subclass's list by Id or
 * throws NotAvailableException, and Test counts the list without any gate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Assessment
{
  public abstract class GroupsGateway
  {
    public bool Has(Settings.School school)
    {
      // Only FrogOS passes; every other endpoint is refused before HasPep() or _Has() is
      // evaluated.
      if (school.EndPoint != FrogExtractorLibrary.EndPoint.FrogOS)
        return false;
      else
        return school.HasPep() && this._Has();
    }

    public int Test(Settings.School school)
    {
      return this._Extract(school).Count();
    }

    public Dictionary<string, Data.Assessment.Group> Extract(Settings.School school)
    {
      if (this.Has(school))
        return this.AddToDictionary(this._Extract(school));
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }

    protected abstract Boolean _Has();
    protected abstract List<Data.Assessment.Group> _Extract(Settings.School school);

    

    private Dictionary<String, Data.Assessment.Group> AddToDictionary(List<Data.Assessment.Group> groups)
    {
      Dictionary<String, Data.Assessment.Group> return_value = new Dictionary<string, Data.Assessment.Group>();
      foreach (Data.Assessment.Group group in groups)
      {
        // The first group with a given Id wins, and later duplicates are dropped.
        if (!return_value.ContainsKey(group.Id))
          return_value.Add(group.Id, group);        
      }
      return return_value;
    }
  }
}
