/*
 * Binds the generic save controller to SavedData, adding nothing to new saves beyond the field
 * initializers.
 */
using TORVEVIK.UnityToolkit;

public class SavedDataController : SavedDataController<SavedData>
{
    protected override void FillInitialData(SavedData initialData)
    {
        
    }
}
