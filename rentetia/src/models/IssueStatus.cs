/*
 * Entity model for a task status: an integer key hidden from scaffolding, a Guid string of up to
 * 64 characters and a required name of up to 255.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace rentetia.models
{
    public class IssueStatus
    {
        [ScaffoldColumn(false)]
        [Key]
        [Display(Name = "ID")]
        public int TaskStatusId { get; set; }
        [Display(Name = "Guid")]
        [StringLength(64)]
        public string Guid { get; set; }
        [Display(Name = "Task Status Name")]
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
    }
}
