/*
 * Round-trips a list through XMLSerialization and checks the missing-file and empty-file cases,
 * each test working in its own temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Infrastructure.Libraries;
using Xunit;

namespace LEDManager.Tests
{
    public class XMLSerializationTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder per test instance keeps the tests apart; Dispose, which xUnit calls
        /// after each test, deletes it along with its files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void WhatSerializeWritesIsReadBack()
        {
            // The folder does not exist yet here, so this test also relies on Serialize creating
            // it.
            XMLSerialization.Serialize(new List<string> { "a", "b" }, _folder, "list.xml");

            Assert.Equal(new List<string> { "a", "b" }, XMLSerialization.DeserializeFromXmlFile<List<string>>(Path.Combine(_folder, "list.xml")));
        }

        [Fact]
        public void AMissingOrEmptyFileGivesTheDefault()
        {
            // Created by hand, because this test writes a file directly and never calls Serialize.
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "empty.xml"), "");

            Assert.Null(XMLSerialization.DeserializeFromXmlFile<List<string>>(Path.Combine(_folder, "missing.xml")));
            Assert.Null(XMLSerialization.DeserializeFromXmlFile<List<string>>(Path.Combine(_folder, "empty.xml")));
        }
    }
}
