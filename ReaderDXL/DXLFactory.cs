/*
 * Supplies the reader object for this module through the IReaderFactory2 contract. CreateInstance
 * with a CreateParam calls GenerateInstance, which builds a ReadDXL, stores it in both fields and
 * returns it as an IReader2; the key argument is ignored. InitialiseSession and the other three
 * CreateInstance overloads throw NotSupportedException.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using System;

namespace ReaderDXL
{
    internal class DXLFactory : IReaderFactory2
    {
        DXLManager dxlmanager;
        IReader2 readerObject;

        public DXLFactory()
        {
            dxlmanager = null;
            readerObject = null;
        }

        public override IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            // Each call replaces both stored references, so the factory keeps only the most
            // recently created reader.
            dxlmanager = GenerateInstance(p_objCreateInstanceParams);
            readerObject = dxlmanager;
            return readerObject;
        }

        private DXLManager GenerateInstance(CreateParam p_objCreateParams)
        {
            return new ReadDXL(p_objCreateParams);
        }

        #region Not Supported

        public override object InitialiseSession()
        {
            throw new NotSupportedException();
        }

        public override TORTEZA.Reader.IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey)
        {
            throw new NotSupportedException();
        }

        public override TORTEZA.Reader.IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey)
        {
            throw new NotSupportedException();
        }

        public override TORTEZA.Reader.IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey)
        {
            throw new NotSupportedException();
        }

        #endregion Not Supported
    }
}
