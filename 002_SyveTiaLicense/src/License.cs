/*
 * Defines the XML shape of a license list: a SyveTiaLicenses root with a Version attribute and a
 * run of License elements, each with Name and Key attributes. XmlSerializer reads and writes the
 * public double-underscore fields, while the matching properties are marked XmlIgnore and only
 * wrap those fields for code. SyveTiaLicenses keeps its entries in a LicenseCollection that its
 * property creates on first use, and forwards Add, Count, the indexer, Clear, Remove and
 * GetEnumerator to it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;

namespace SyveTia.License
{
    /// <summary>
    /// The indexer getter casts each element to License, so an element of another type stored
    /// through ArrayList's own object members makes it throw InvalidCastException.
    /// </summary>
    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class LicenseCollection : System.Collections.ArrayList {
        public License Add(License obj) {
            base.Add(obj);
            return obj;
        }
        
        public License Add() {
            return this.Add(new License());
        }
        
        public void Insert(int index, License obj) {
            base.Insert(index, obj);
        }
        
        public void Remove(License obj) {
            base.Remove(obj);
        }
        
        public new License this[int index] {
            get {
                return ((License)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="SyveTiaLicenses", IsNullable=false)]
    public class SyveTiaLicenses {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Version", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="int")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int __Version;

        /// <summary>
        /// Follows XmlSerializer's member-name-plus-Specified rule: the Version attribute is
        /// written only while this is true, and the Version setter turns it on.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool __VersionSpecified;

        /// <summary>
        /// With XmlElement on a collection field, each entry is written as a License element
        /// directly under the root, with no wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(License), ElementName="License", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LicenseCollection __LicenseCollection;

        /// <summary>
        /// DispId -4 marks the COM enumerator member; in C#, foreach over a SyveTiaLicenses object
        /// works through this method although the class implements no IEnumerable.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
          return this.LicenseCollection.GetEnumerator();
        }
        
        public License Add(License obj) {
          return this.LicenseCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public License this[int index] {
            get {
                return this.LicenseCollection[index];
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.LicenseCollection.Count;
            }
        }

        public void Clear() {
           this.LicenseCollection.Clear();
        }
        
        /// <summary>
        /// Looks the entry up by index, then removes by value; an out-of-range index throws from
        /// ArrayList, and if the same instance also sits at a lower index, that earlier entry is
        /// removed.
        /// </summary>
        public License Remove(int index) {
          License obj = this.LicenseCollection[index];
          this.LicenseCollection.Remove(obj);
          return obj;
        }
        
        public void Remove(object obj) {
          ((System.Collections.ArrayList)(this.LicenseCollection)).Remove(obj);
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Version {
            get {
                return this.__Version;
            }
            set {
                this.__Version = value;
                this.__VersionSpecified = true;
            }
        }

        /// <summary>
        /// Never returns null: a null field, including one set to null here, is replaced by an
        /// empty collection on the next get.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LicenseCollection LicenseCollection {
            get {
                if ((this.__LicenseCollection == null)) {
                    this.__LicenseCollection = new LicenseCollection();
                }
                return this.__LicenseCollection;
            }
            set {
                this.__LicenseCollection = value;
            }
        }
        
        /// <summary>
        /// Going through the property sets __VersionSpecified, so new lists are written with
        /// Version=1; XmlSerializer runs this constructor too, so a file lacking the attribute
        /// reads back as version 1.
        /// </summary>
        public SyveTiaLicenses() {
            this.Version = 1;
        }

        public void MakeSchemaCompliant()
        {
        }
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="License", IsNullable=false)]
    public class License {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Name;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __Key;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Name {
            get {
                return this.__Name;
            }
            set {
                this.__Name = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Key {
            get {
                return this.__Key;
            }
            set {
                this.__Key = value;
            }
        }
        
        /// <summary>
        /// Empty strings rather than null make XmlSerializer write both attributes, and a License
        /// read from an element missing either one keeps an empty string, not null.
        /// </summary>
        public License() {
            this.Name = string.Empty;

            this.Key = string.Empty;
        }

        public void MakeSchemaCompliant()
        {
        }
    }
}
