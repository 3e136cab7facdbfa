/*
 * Maps a row of the UploadedFiles table, keyed by Id, holding one file's name, extension, content
 * type, size and all of its bytes, tied to another row through DeviationId.
 */
using ConnectionStringDB;
using PetaPoco;

namespace DalleLia.Data.Models
{
    /// <summary>
    /// file uploaded with a deviation
    /// </summary>
    [ExplicitColumns]
    [TableName("UploadedFiles")]
    [PrimaryKey("Id")]
    public class UploadedFile : Record<UploadedFile>
    {
        private int _Id;
        [Column]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; MarkColumnModified("Id"); }
        }
        private int _DeviationId;
        [Column]
        public int DeviationId
        {
            get { return _DeviationId; }
            set { _DeviationId = value; MarkColumnModified("DeviationId"); }
        }
        private string _Filename;
        [Column]
        public string Filename
        {
            get { return _Filename; }
            set { _Filename = value; MarkColumnModified("Filename"); }
        }
        private string _FileExtension;
        [Column]
        public string FileExtension
        {
            get { return _FileExtension; }
            set { _FileExtension = value; MarkColumnModified("FileExtension"); }
        }
        private string _FileContentType;
        [Column]
        public string FileContentType
        {
            get { return _FileContentType; }
            set { _FileContentType = value; MarkColumnModified("FileContentType"); }
        }
        private int _Filesize;
        /// <summary>
        /// Filesize is an int, so it holds at most int.MaxValue bytes. It is stored apart from
        /// FileContent and is not derived from it here.
        /// </summary>
        [Column]
        public int Filesize
        {
            get { return _Filesize; }
            set { _Filesize = value; MarkColumnModified("Filesize"); }
        }
        private byte[] _FileContent;
        /// <summary>
        /// FileContent holds the whole file as bytes, and being a [Column] it is read on every
        /// fetch that maps this type.
        /// </summary>
        [Column]
        public byte[] FileContent
        {
            get { return _FileContent; }
            set { _FileContent = value; MarkColumnModified("FileContent"); }
        }
    }
}
