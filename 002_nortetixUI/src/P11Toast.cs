using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

public class P11Toast : ComponentBase
{
}
