/*
 * Abstract base that guards access to assessment aspects. Has refuses the IAmLearning endpoint; on
 * any other endpoint it needs both school.HasPep() and the subclass's _Has(). Extract runs the
 * subclass's _Extract only after that check passes, then keys the results by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Assessment
{
  public abstract class AspectsGateway
  {
    public bool Has(Settings.School school)
    {
      if (school.EndPoint == FrogExtractorLibrary.EndPoint.IAmLearning)
        return false;
      else
        return school.HasPep() && this._Has();
    }

    public int Test(Settings.School school)
    {
      // Skips the Has gate and counts whatever _Extract returns, so this method never throws
      // NotAvailableException itself.
      return this._Extract(school).Count();
    }

    public Dictionary<string, Data.Assessment.Aspect> Extract(Settings.School school)
    {
      if (this.Has(school))
        return this.AddToDictionary(this._Extract(school));
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }

    protected abstract Boolean _Has();
    protected abstract List<Data.Assessment.Aspect> _Extract(Settings.School school);
    

    private Dictionary<String, Data.Assessment.Aspect> AddToDictionary(List<Data.Assessment.Aspect> aspects)
    {
      Dictionary<String, Data.Assessment.Aspect> return_value = new Dictionary<string, Data.Assessment.Aspect>();
      foreach (Data.Assessment.Aspect aspect in aspects)
      {
        // Keeps the first aspect seen for each Id and silently drops later ones with the same Id.
        if (!return_value.ContainsKey(aspect.Id))
          return_value.Add(aspect.Id, aspect);        
      }
      return return_value;
    }
  }
}
