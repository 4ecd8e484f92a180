/*
 * Relationship kinds for parent records. Mother is first and so is the default value, while
 * Unknown sits near the end, before SocialCareWorker.
 */
namespace FrogExtractorLibrary.Data.Users.Relationships
{
    public enum RelationshipType
    {
        Mother,
        Father,
        Parents,
        StepMother,
        StepFather,
        StepParent,
        Grandparent,
        Uncle,
        Auntie,
        Brother,
        Sister,
        ParentalGuardian,
        Other,
        FosterMother,
        FosterFather,
        Unknown,
        SocialCareWorker
    }
}
