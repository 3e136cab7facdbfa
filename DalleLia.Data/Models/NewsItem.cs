/*
 * Maps a row of the News table, keyed by Id, with a title, content, a published flag and created
 * and updated stamps. NewsItemRepository reads it, and PetaPoco fills it from result columns that
 * match the [Column] properties by name.
 */
using System;
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// model for news table
    /// </summary>
    [ExplicitColumns]
    [TableName("News")]
    [PrimaryKey("Id")]
    public class NewsItem : Record<NewsItem>
    {
        /// <summary>
        /// Setting Id, as an insert does with the new key, also marks the Id column modified.
        /// </summary>
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }
        private string _Title;
        [Column]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; MarkColumnModified("Title"); }
        }
        private string _Content;
        [Column]
        public string Content
        {
            get { return _Content; }
            set { _Content = value; MarkColumnModified("Content"); }
        }
        private bool _Published;
        [Column]
        public bool Published
        {
            get { return _Published; }
            set { _Published = value; MarkColumnModified("Published"); }
        }
        private DateTime _Created;
        [Column]
        public DateTime Created
        {
            get { return _Created; }
            set { _Created = value; MarkColumnModified("Created"); }
        }
        private string _CreatedBy;
        /// <summary>
        /// CreatedBy holds a username string, not a user key, and the news tests expect the
        /// signed-in username there.
        /// </summary>
        [Column]
        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; MarkColumnModified("CreatedBy"); }
        }
        private DateTime _Updated;
        [Column]
        public DateTime Updated
        {
            get { return _Updated; }
            set { _Updated = value; MarkColumnModified("Updated"); }
        }
        private string _UpdatedBy;
        [Column]
        public string UpdatedBy
        {
            get { return _UpdatedBy; }
            set { _UpdatedBy = value; MarkColumnModified("UpdatedBy"); }
        }
    }
}
