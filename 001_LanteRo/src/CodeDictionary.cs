/*
 * Keeps a fixed two-way lookup between numeric codes and Spanish category names. The constructor
 * fills the inherited dictionary with code-to-name pairs and a separate Hashtable with
 * name-to-code pairs. GetName reads the first table and GetCode the second. The two tables are
 * filled from separate lists and do not hold the same pairs, so a lookup that works one way may
 * not work the other way.
 */
using System;
using System.Collections.Generic;
using System.Collections;
namespace LanteRo{
   public class CodeDictionary : DictionaryBase {
      /// <summary>
      /// Name-to-code table read by GetCode; it stays null until InitializeCodeIds runs, which the
      /// constructor does.
      /// </summary>
      private Hashtable codeIds = null;
      public CodeDictionary() 
      {
         this.PopulateCodes();
         this.InitializeCodeIds(); 
      }
      /// <summary>
      /// Builds a fresh table on each call and replaces the old one, so calling it again does not
      /// hit duplicate keys, although Hashtable.Add would throw on a name repeated within one call.
      /// </summary>
      public void InitializeCodeIds()
      {
         codeIds= new Hashtable();
         codeIds.Add ("Back Office Action",1);
codeIds.Add ("Demográfico y Social",2);
codeIds.Add ("Desarrollo Humano y Sostenible",3);
codeIds.Add ("Recursos Naturales",4);
codeIds.Add ("Instrucción y Culturas",6);
codeIds.Add ("Sonda - El Salvador",7);
codeIds.Add ("Sonda - Honduras",8);
codeIds.Add ("Desarrollo Sostenible de Honduras",85);
codeIds.Add ("Ambiente y Recursos Naturales",9);
codeIds.Add ("Educación y Cultura",10);
codeIds.Add ("Población y Salud",11);
codeIds.Add ("Infraestructura del Conocimiento",13);
codeIds.Add ("Bases de Datos Sectoriales",14);
codeIds.Add ("IDS AROPE-Centroamérica",15);
codeIds.Add ("Tendencias Sociales",16);
codeIds.Add ("Desarrollo Sostenible y Objetivos de Desarrollo del Milenio",39);
codeIds.Add ("Recursos Naturales y Ambiente",26);
codeIds.Add ("Metas Sociales 2021",34);
codeIds.Add ("Estudios Poblacionales",31);
codeIds.Add ("Desarrollo Humano Territorial",120);
codeIds.Add ("Infraestructura Vial",35);
codeIds.Add ("Desarrollo y Economía",119);
codeIds.Add ("Cambio Climático",27);
codeIds.Add ("Educación",18);
codeIds.Add ("Cultura",19);
// Codes 20 and 68 appear only in this table, so GetCode("Deporte") gives 20 while GetName(20)
// gives an empty string.
codeIds.Add ("Deporte",20);
codeIds.Add ("Demográfico",21);
codeIds.Add ("Vital y social",22);
codeIds.Add ("Justicia y Seguridad",23);
codeIds.Add ("Salud",24);
codeIds.Add ("Sonda de El Salvador",118);
codeIds.Add ("Ciencia y Tecnología",28);
codeIds.Add ("Agropecuario y recursos naturales",114);
codeIds.Add ("Trabajo",115);
codeIds.Add ("Educación SECEVAL 2017",116);
codeIds.Add ("Censos y Encuestas",68);
}
/// <summary>
/// Adds to the inherited store without clearing it, so a second call on the same instance throws on
/// the first code that is already present.
/// </summary>
public void PopulateCodes()
      {
         Dictionary.Add((int)1,"Back Office Action"); 
Dictionary.Add((int)2,"Demográfico y Social"); 
Dictionary.Add((int)3,"Desarrollo Humano y Sostenible"); 
Dictionary.Add((int)4,"Recursos Naturales"); 
Dictionary.Add((int)6,"Instrucción y Culturas"); 
Dictionary.Add((int)7,"Sonda - El Salvador"); 
Dictionary.Add((int)8,"Sonda - Honduras"); 
Dictionary.Add((int)85,"Desarrollo Sostenible de Honduras"); 
Dictionary.Add((int)9,"Ambiente y Recursos Naturales"); 
Dictionary.Add((int)10,"Educación y Cultura"); 
Dictionary.Add((int)11,"Población y Salud"); 
Dictionary.Add((int)13,"Infraestructura del Conocimiento"); 
Dictionary.Add((int)14,"Bases de Datos Sectoriales"); 
Dictionary.Add((int)15,"IDS AROPE-Centroamérica"); 
Dictionary.Add((int)16,"Tendencias Sociales"); 
Dictionary.Add((int)39,"Desarrollo Sostenible y Objetivos de Desarrollo del Milenio"); 
Dictionary.Add((int)26,"Recursos Naturales y Ambiente"); 
Dictionary.Add((int)34,"Metas Sociales 2021"); 
Dictionary.Add((int)31,"Estudios Poblacionales"); 
Dictionary.Add((int)120,"Desarrollo Humano Territorial"); 
Dictionary.Add((int)35,"Infraestructura Vial"); 
Dictionary.Add((int)119,"Desarrollo y Economía"); 
Dictionary.Add((int)27,"Cambio Climático"); 
// Code 17 exists only in this table: GetName(17) returns this name, but GetCode on the same name
// returns -1.
Dictionary.Add((int)17,"Depósito de Información de Hondras"); 
Dictionary.Add((int)18,"Educación"); 
Dictionary.Add((int)19,"Cultura"); 
Dictionary.Add((int)21,"Demográfico"); 
Dictionary.Add((int)22,"Vital y social"); 
Dictionary.Add((int)23,"Justicia y Seguridad"); 
Dictionary.Add((int)24,"Salud"); 
Dictionary.Add((int)118,"Sonda de El Salvador"); 
Dictionary.Add((int)28,"Ciencia y Tecnología"); 
Dictionary.Add((int)114,"Agropecuario y recursos naturales"); 
Dictionary.Add((int)115,"Trabajo"); 
Dictionary.Add((int)116,"Educación SECEVAL 2017"); 

      }
      /// <summary>
      /// Returns the empty string for any code that PopulateCodes did not add.
      /// </summary>
      public String GetName(int code)
      {
         if(Dictionary.Contains(code))
         {
            return ((String)Dictionary[code]);
         }
         return String.Empty;
      }
      public int GetCode(String name)
      {
         // An empty name gives -1 before any lookup, while a null name throws here instead.
         // Matching is exact and case-sensitive, since the Hashtable uses default string equality.
         if(name.Length<=0) return -1;
         if(codeIds.Contains(name))
         {
            return ((int)codeIds[name]);
         }
         return -1;
      }
   }
}
