/*
 * XML root document for goals: the goal list plus HighestID and Title, both written as attributes
 * on the Goals element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SELBENOR.Goals.Infrastructure.Models
{
    [XmlRoot("Goals")]
    public class GoalList
    {
        public List<GoalModel> Goals { get; set; }

        [XmlAttribute("HighestID")]
        public uint HighestID { get; set; }

        [XmlAttribute("Title")]
        public string Title { get; set; }
    }
}
