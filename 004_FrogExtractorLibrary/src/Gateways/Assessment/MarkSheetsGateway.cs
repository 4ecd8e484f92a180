/*
 * Abstract base for mark sheets that are offered only on FrogOS, with school.HasPep() and _Has()
 * also true. The internal Extract returns _Extract's list unchanged, duplicates included, or
 * throws NotAvailableException; Test counts the list without any gate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Assessment
{
  public abstract class MarkSheetsGateway
  {
    public bool Has(Settings.School school)
    {
      if (school.EndPoint != FrogExtractorLibrary.EndPoint.FrogOS)
        return false;
      else
        return school.HasPep() && this._Has();
    }

    public int Test(Settings.School school)
    {
      return this._Extract(school).Count();
    }

    internal List<Data.Assessment.MarkSheet> Extract(Settings.School school)
    {
      if (this.Has(school))
        return this._Extract(school);
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }

    protected abstract Boolean _Has();
    protected abstract List<Data.Assessment.MarkSheet> _Extract(Settings.School school);
  }
}
