/// <summary>
/// Jack representation whose OutputJack method returns the jack cast to OutputJack, or null for any
/// other kind of jack.
/// </summary>
public class OutputJackUI : JackUI
{
    public OutputJack OutputJack()
    {
        return Jack as OutputJack;
    }
}
