/*
 * User record with an id, name, FirstLetters text, optional AddedBy id and a link to its company.
 */
namespace LanneTo
{
    using System;
    
    public partial class DraftingUser
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string FirstLetters { get; set; }
        public Nullable<int> AddedBy { get; set; }
    
        public virtual DraftingCompany DraftingCompany { get; set; }
    }
}
