using UnityEngine;

// Displays the name of the represented entity
public class DisplayNameEntity : DisplayName
{

}
