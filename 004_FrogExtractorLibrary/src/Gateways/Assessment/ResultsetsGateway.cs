/*
 * Abstract base for assessment resultsets, available only on the FrogOS endpoint when
 * school.HasPep() and the subclass's _Has() both hold. Extract deduplicates the subclass's list
 * into a dictionary keyed by Id or throws NotAvailableException. Test counts without the
 * availability check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Assessment
{
  public abstract class ResultsetsGateway
  {
    public bool Has(Settings.School school)
    {
      if (school.EndPoint != FrogExtractorLibrary.EndPoint.FrogOS)
        return false;
      else
        return school.HasPep() && this._Has();
    }

    /// <summary>
    /// Calls _Extract directly, bypassing Has, so it can run against an endpoint where Extract
    /// would throw.
    /// </summary>
    public int Test(Settings.School school)
    {
      return this._Extract(school).Count();
    }

    public Dictionary<string, Data.Assessment.Resultset> Extract(Settings.School school)
    {
      if (this.Has(school))
        return this.AddToDictionary(this._Extract(school));
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }

    protected abstract Boolean _Has();
    protected abstract List<Data.Assessment.Resultset> _Extract(Settings.School school);

    

    private Dictionary<String, Data.Assessment.Resultset> AddToDictionary(List<Data.Assessment.Resultset> resultsets)
    {
      Dictionary<String, Data.Assessment.Resultset> return_value = new Dictionary<string, Data.Assessment.Resultset>();
      foreach (Data.Assessment.Resultset resultset in resultsets)
      {
        // If two resultsets share an Id, only the earlier one is kept.
        if (!return_value.ContainsKey(resultset.Id))
          return_value.Add(resultset.Id, resultset);        
      }
      return return_value;
    }
  }
}
