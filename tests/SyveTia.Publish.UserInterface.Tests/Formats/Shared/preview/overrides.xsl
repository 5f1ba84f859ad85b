<?xml version="1.0" encoding="UTF-8"?>
<!--
  overrides.xsl: preview style overrides of one document. Writes preview_overrides.css in the
  preview data folder, one rule per paragraph, character or table style rule of the project
  ($GlobalProject, wwp:Rules/wwp:Rule[@Key] with wwp:Properties/wwp:Property[@Name @Value]), and
  returns it as a wwfiles:Files document.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:msxsl="urn:schemas-microsoft-com:xslt"
                xmlns:wwp="urn:SyveTia-Publish-Project"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwexsldoc="urn:SyveTia-XSLT-Extension-Document"
                xmlns:wwprojext="urn:SyveTia-XSLT-Extension-Project"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="msxsl wwp wwexsldoc wwprojext wwfilesystem">

 <xsl:import href="wwtransform:common/wif-html.xsl" />

 <xsl:output method="xml" encoding="UTF-8" indent="yes" />

 <xsl:param name="GlobalInput" />
 <xsl:param name="GlobalPipelineName" />
 <xsl:param name="GlobalProject" />
 <xsl:param name="GlobalFiles" />

 <xsl:template match="/">
  <wwfiles:Files version="1.0">
   <xsl:for-each select="($GlobalFiles/wwfiles:Files/wwfiles:File[@type = 'engine:wif'])[1]">
    <xsl:variable name="VarOverridesPath" select="wwfilesystem:Combine(wwprojext:GetTargetOutputDirectoryPath(), 'preview_overrides.css')" />
    <xsl:variable name="VarOverrides">
     <css>
      <xsl:for-each select="$GlobalProject//wwp:Rules[@Type = 'Paragraph' or @Type = 'Character' or @Type = 'Table']/wwp:Rule[wwp:Properties/wwp:Property]">
       <xsl:text>.</xsl:text>
       <xsl:call-template name="wwhtml-class">
        <xsl:with-param name="ParamStyleName" select="@Key" />
       </xsl:call-template>
       <xsl:text> {</xsl:text>
       <xsl:for-each select="wwp:Properties/wwp:Property">
        <xsl:value-of select="concat(' ', @Name, ': ', @Value, ';')" />
       </xsl:for-each>
       <xsl:text> }&#10;</xsl:text>
      </xsl:for-each>
     </css>
    </xsl:variable>
    <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarOverrides), $VarOverridesPath, 'utf-8', 'text')" />

    <wwfiles:File path="{$VarOverridesPath}" displayname="" type="preview:overrides" checksum="{wwfilesystem:GetChecksum($VarOverridesPath)}" projectchecksum="" groupID="{@groupID}" documentID="{@documentID}" actionchecksum="" category="" use="" deploy="" />
   </xsl:for-each>
  </wwfiles:Files>
 </xsl:template>

</xsl:stylesheet>
