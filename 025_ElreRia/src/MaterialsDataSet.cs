/*
 * Declares an empty nested MaterialsDataTable type with no members.
 */
namespace ElreRia
{
    public class MaterialsDataSet
    {
        public class MaterialsDataTable
        {

        }
    }
}
