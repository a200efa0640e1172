/*
 * Two plain enums listing on/off transitions and blinking behaviors.
 */
namespace Infrastructure.Models
{
    public enum BASIC_BEHAVIOR
    {
        OFF_TO_ON,
        ON_TO_OFF,        
    }

    public enum BLINKING_BEHAVIOR
    {
        SOLID, 
        BREATHING,  
        PULSING,  
        STROBING,  
    }

}
