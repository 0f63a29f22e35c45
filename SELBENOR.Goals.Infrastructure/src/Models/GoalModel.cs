/*
 * Serializable goal record; every property maps to an XML attribute, so each goal is written as a
 * single element without child content.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace SELBENOR.Goals.Infrastructure.Models
{
    [Serializable]
    public class GoalModel
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// XmlSerializer writes Status and ViewState by their enum member names, not their numbers.
        /// </summary>
        [XmlAttribute("Status")]
        public Status Status { get; set; }   

        [XmlAttribute("ViewState")]
        public ViewState ViewState { get; set; }

        [XmlAttribute("ID")]
        public uint ID { get; set; }

        /// <summary>
        /// Position is stored apart from ID, so a goal can be reordered while its ID stays the
        /// same.
        /// </summary>
        [XmlAttribute("Position")]
        public uint Position { get; set; }       

        [XmlAttribute("CreationTime")]
        public DateTime CreationTime { get; set; }

        [XmlAttribute("LastModifiedTime")]
        public DateTime LastModifiedTime { get; set; }
    }
}
