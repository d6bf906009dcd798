/*
 * Filter by practice and location ids; IsForProd defaults to true.
 */
namespace GodsEye.Models.Filters;

public class OnPremLocationFilter
{
    public Guid PracticeId { get; set; }
    public Guid LocationId { get; set; }
    
    public bool IsForProd { get; set; } = true;
}
