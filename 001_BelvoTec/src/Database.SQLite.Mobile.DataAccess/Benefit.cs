/*
 * Stores one benefit of a member's dependant as a SQLite row with an auto-incremented Id.
 * MemberNumber and DependantNo form the non-unique index ixBenefit, so one dependant can hold many
 * benefits, each ranked by its BenefitOrder integer.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Benefit
    {
        public Benefit()
        { }

        /// <summary>
        /// Argument order differs from assignment order: benefitOrder is the third argument, ahead
        /// of the name and description.
        /// </summary>
        public Benefit(string memberNumber, Int32 dependantNo, int benefitOrder, string benefitName, string benefitDescription)

        {
            MemberNumber = memberNumber;
            DependantNo = dependantNo;
            BenefitName = benefitName;
            BenefitOrder = benefitOrder;
            BenefitDescription = benefitDescription;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed(Name = "ixBenefit", Unique = false, Order = 1)]
        [MaxLength(12)]
        public string MemberNumber { get; set; }

        [Indexed(Name = "ixBenefit", Unique = false, Order = 2)]
        [MaxLength(2)]
        public Int32 DependantNo { get; set; }

        [MaxLength(12)]
        public int BenefitOrder { get; set; }

        [MaxLength(50)]
        public String BenefitName { get; set; }

        [MaxLength(200)]
        public String BenefitDescription { get; set; }






    }
}
