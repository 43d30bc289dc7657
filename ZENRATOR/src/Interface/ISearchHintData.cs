/*
 * Search hint record: integer Id and DataType, Title and Content strings.
 */
using System;


namespace ZENRATOR.Interface
{
    public interface ISearchHintData
    {
        int Id { get; set; }
        String Title { get; set; }
        int DataType { get; set; }
        String Content { get; set; }
    }
}
