/*
 * Static file helpers that read and write bytes or ASCII text under a directory path, optionally
 * storing content in a scrambled form that the read methods detect from its first byte and undo.
 * Saving with isNeedCrypt XORs every byte with a fixed value and reverses the order. Reading
 * checks the first stored byte against marker characters and, on a match, reverses the data and
 * XORs it back when needed. Errors are logged to the Unity console instead of thrown, and failed
 * reads return null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;

namespace CytaVan.Utils
{
	public class IOSystem
	{
        #region Helpers

        /// <summary>
        /// Builds the same full path as the save and read methods, so an empty fileName tests the
        /// path itself.
        /// </summary>
        public static bool IsFileExist(string path, string fileName)
        {
            string fullFileName = FullFileName(path, fileName);
            string fullRelativeFileName = FileName(path, fileName);
            FileInfo fileInfo = new FileInfo(fullFileName);
            return fileInfo.Exists;
            
        }

        #endregion

        #region Save Methods

        public static void SaveBytes(string path, string fileName, ref byte[] data, bool replaceIfExist = false, bool isNeedCrypt = false)
        {
            string fullFileName = FullFileName(path, fileName);
            string fullRelativeFileName = FileName(path, fileName);

            // Data is written as given unless isNeedCrypt is set; in that case the XORed and
            // reversed form from ReverseBytesArray is written instead.
            byte[] arrayToSave = isNeedCrypt == false ? data : ReverseBytesArray(ref data, true);

            // Any failure, such as a missing directory, is logged and swallowed, so callers cannot
            // tell that nothing was saved.
            try
            {
                if (replaceIfExist)
                    File.Delete(fullFileName);

                using (FileStream fstream = File.Create(fullFileName))
                {
                    fstream.Write(arrayToSave, 0, arrayToSave.Length);
                }
                
                
            }
            catch (System.Exception ex)
            {
                Debug.LogError("IOSystem::SaveToFile Exception " + ex.ToString());
            }
        }

        public static void SaveStrings(string path, string fileName, string stringToSave, bool replaceIfExist = false, bool isNeedCrypt = false)
        {
            string fullFileName = FullFileName(path, fileName);
            string fullRelativeFileName = FileName(path, fileName);

            // ASCII encoding turns every character outside 7-bit ASCII into '?', so such text does
            // not survive a save and read.
            byte[] bytesToSave = System.Text.Encoding.ASCII.GetBytes(stringToSave);
            byte[] arrayToSave = isNeedCrypt == false ? bytesToSave : ReverseBytesArray(ref bytesToSave, true);

            try
            {
                if (replaceIfExist)
                    File.Delete(fullFileName);

                using (FileStream fstream = File.Create(fullFileName))
                {
                    fstream.Write(arrayToSave, 0, arrayToSave.Length);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("IOSystem::SaveToFile Exception " + ex.ToString());
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Возвращает полный путь до файла
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        static string FullFileName(string path, string fileName)
        {
            // For example, ("saves", "a.txt") gives "saves/a.txt", and an empty or null fileName
            // gives the path alone.
            return string.IsNullOrEmpty(fileName) ? path : string.Format("{0}/{1}", path, fileName);
        }

        /// <summary>
        /// возвращает относительный путь до файла
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        static string FileName(string path, string fileName)
        {
            // Returns only the final name component, e.g. "a.txt" for "saves/a.txt".
            return Path.GetFileName(string.IsNullOrEmpty(fileName) ? path : string.Format("{0}/{1}", path, fileName));
            
        }

        /// <summary>
        /// возвращает относительный путь до файла в Persistent Folder
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        static string RelativePath(string path, string fileName)
        {
            // Both sides become URIs so MakeRelativeUri can strip the persistent-data root; the
            // trailing slash makes the root count as a directory.
            var fullPath = new Uri(FullFileName(path,fileName));
            var persistRoot = new Uri(Application.persistentDataPath + "/");

            return persistRoot.MakeRelativeUri(fullPath).ToString();
        }

        #endregion

        #region Read Methods

        public static byte[] ReadBytes(string path, string fileName)
        {
            string fullFileName = FullFileName(path, fileName);
            string fullRelativeFileName = FileName(path, fileName);

            byte[] loadedBytesArray = null;

            try
            {
                // A missing file leaves the array null, and null is returned. An empty file yields
                // an empty array, which is returned as is because the marker check needs a first
                // byte.
                if (loadedBytesArray == null)
                    if (new FileInfo(fullFileName).Exists)
                    {
                        using (FileStream fstream = File.Open(fullFileName, FileMode.Open))
                        {
                            loadedBytesArray = new byte[fstream.Length];
                            fstream.Read(loadedBytesArray, 0, (int)fstream.Length);
                           
                        }
                        
                        
                    }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("IOSystem::ReadFile(string path, string fileName) Exception " + ex.ToString());
                return null;
            }
            
			if(loadedBytesArray != null && loadedBytesArray.Length > 0){
				// The first stored byte is the original's last byte after reversal, and it picks
				// the decoding: '}' means reversed only, and 'o' or 'O' means reversed and XORed.
				// With XOR value 50 (0x32), data ending in '}' (0x7D) is saved crypted with first
				// byte 0x4F 'O', and data ending in ']' (0x5D) with 0x6F 'o'.
				if(IsEncrypted(loadedBytesArray[0]) == true || IsReverse(loadedBytesArray[0])== true){
					return ReverseBytesArray(ref loadedBytesArray, IsEncrypted(loadedBytesArray[0]));
				}
			}
			
            return loadedBytesArray;
        }

        public static string ReadStrings(string path, string fileName)
        {
            string fullFileName = FullFileName(path, fileName);
            string fullRelativeFileName = FileName(path, fileName);

            byte[] loadedBytesArray = null;

            try
            {
                if (loadedBytesArray == null)
                    if (new FileInfo(fullFileName).Exists)
                    {
                        using (FileStream fstream = File.Open(fullFileName, FileMode.Open))
                        {
                            loadedBytesArray = new byte[fstream.Length];
                            fstream.Read(loadedBytesArray, 0, (int)fstream.Length);
                        }
                        
                    }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("IOSystem::ReadFile(string path, string fileName) Exception " + ex.ToString());
                return null;
            }



            // Same decoding as ReadBytes, applied before the bytes are turned into text.
            byte[] loadedBytesArrayForDeserialize = loadedBytesArray;
            if(loadedBytesArray != null && loadedBytesArray.Length > 0){
				if(IsEncrypted(loadedBytesArray[0]) == true || IsReverse(loadedBytesArray[0])== true){
                    loadedBytesArrayForDeserialize = ReverseBytesArray(ref loadedBytesArray, IsEncrypted(loadedBytesArray[0]));
				}
			}

            // Null here means no file was found; an empty file gives an empty string.
            if (loadedBytesArrayForDeserialize == null)
                return null;

            string result = System.Text.Encoding.ASCII.GetString(loadedBytesArrayForDeserialize);

            return result;
        }

        #endregion

        #region File operations

        public static void RenameFile(string path, string fileName, string newFileName)
        {
            // These paths are joined with '/' directly rather than through FullFileName, so an
            // empty fileName yields a path ending in a slash.
            string oldName = path + "/" + fileName;
            string newName = path + "/" + newFileName;

            try
            {
                // File.Move fails when the target already exists; the error is logged and the old
                // file stays.
                File.Move(oldName, newName);
            }
            catch(System.Exception ex)
            {
                Debug.LogError("IOSystem::RenameFile Exception " + ex.ToString());
            }
        }

        public static void RemoveFile(string path, string fileName)
        {
            string removeFile = path + "/" + fileName;
            try
            {
                Debug.Log("FileName: " + removeFile);
                // File.Delete does not throw for a missing file, so only real failures such as
                // access errors are logged.
                File.Delete(removeFile);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("IOSystem::RemoveFile Exception " + ex.ToString());
            }
        }
        #endregion

        #region Directory Operations
        public static void CreateDirectory(string path)
        {
            // Also creates missing parent directories and does nothing if the directory exists;
            // unlike the file methods, errors reach the caller.
            Directory.CreateDirectory(path);
        }

        public static bool DirectoryExist(string path)
        {
            return Directory.Exists(path);
        }

        #endregion



        #region Helpers Functions

        static bool IsEncrypted(byte ch)
        {
            // '}' returns false before the other checks, so it marks a file that is reversed only.
            if (Convert.ToByte('}') == ch)
                return false;

            if (Convert.ToByte('o') == ch || Convert.ToByte('O') == ch)
                return true;

            return false;
        }

        static bool IsReverse(byte ch)
        {
            if (ch == '}')
                return true;

            //Проверяем, xored ли файл
            if (ch == 'O' || ch == 'o')
                return true;

            return false;
        }

        /// <summary>
        /// Builds a new array: each byte is XORed with 50 when needXor is set, then the order is
        /// reversed. XOR with the same value and reversal each undo themselves, so the same call
        /// with the same flag restores the input; e.g. {0x7B, 0x7D} becomes {0x4F, 0x49} and back.
        /// </summary>
        static byte[] ReverseBytesArray(ref byte[] originalArray, bool needXor)
        {
            List<byte> resultBytes = new List<byte>();
            byte xorByte = Convert.ToByte(50);
            for (int i = 0; i < originalArray.Length; i++)
            {
                if (needXor)
                    resultBytes.Add((byte)(originalArray[i] ^ xorByte));
                else
                    resultBytes.Add(originalArray[i]);
            }

            resultBytes.Reverse();

            return resultBytes.ToArray();
        }
        #endregion
	}

}
