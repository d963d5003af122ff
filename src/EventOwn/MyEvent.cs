/*
 * Carries one fired event: the type string that selected the listeners and an optional untyped
 * parameter that handlers must cast.
 */
namespace EventOwn
{
    public class MyEvent
    {
        public string type;
        public object parameter;
        
        public MyEvent(string type, object parameter)
        {
            this.type = type;
            this.parameter = parameter;
        }
        
        public MyEvent(string type)
        {
            this.type = type;
        }
    }
}
