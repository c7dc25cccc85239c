/*
 * Carries startup data: an update flag, the user and the terms.
 */
namespace SELROZA.BendCalc.Models
{
    public class StartUpDTO
    {
        public bool AppNeedsToUpdate { get; set; }
        public User User { get; set; }
        public Terms Terms { get; set; }
    }
}
