/*
 * Entity model for a task record with a name, time figures, dates and optional links to a person,
 * a status and a parent task. Data annotations set the key, the required fields, string length
 * limits and display labels.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace rentetia.models
{
    public class Issue
    {
        [Key]
        [Display(Name = "ID")]
        [ScaffoldColumn(false)]
        public int TaskId { get; set; }
        [StringLength(64)]
        [Display(Name = "Guid")]
        public string Guid { get; set; }
        [Required]
        [Display(Name = "Name")]
        [StringLength(255)]
        public string Name { get; set; }
        [Display(Name = "Finished Date")]
        [Required]
        public DateTime FinishedDate { get; set; }
        [Display(Name = "Real Time")]
        public decimal RealTime { get; set; }
        [Display(Name = "Estimated Date")]
        public DateTime EstimatedDate { get; set; }
        [Display(Name = "Estimated Time")]
        public decimal EstimatedTime { get; set; }
        [Display(Name = "Creation Date")]
        [Required]
        public DateTime CreationDate { get; set; }
        [Display(Name = "Target Date")]
        [Required]
        public DateTime TargetDate { get; set; }
        [Display(Name = "Assigned Person")]
        public virtual Person AssignedPerson { get; set; }
        [Display(Name = "Status")]
        public virtual IssueStatus Status { get; set; }
        /// <summary>
        /// This self-reference lets tasks nest under other tasks. The navigation properties are
        /// virtual, which lets Entity Framework lazy-load them.
        /// </summary>
        [Display(Name = "Parent Task")]
        public virtual Issue  ParentTask { get; set; }
    }
}
