<?xml version="1.0" encoding="UTF-8"?>
<!--
  styles.xsl: preview style sheet of one document. Writes preview.css in the preview data folder
  from the styles of the document's WIF (the engine:wif entry of $GlobalFiles; layout in
  wwtransform:common/wif-html.xsl) and returns it as a wwfiles:Files document.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:msxsl="urn:schemas-microsoft-com:xslt"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwexsldoc="urn:SyveTia-XSLT-Extension-Document"
                xmlns:wwprojext="urn:SyveTia-XSLT-Extension-Project"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="msxsl wwexsldoc wwprojext wwfilesystem">

 <xsl:import href="wwtransform:common/wif-html.xsl" />

 <xsl:output method="xml" encoding="UTF-8" indent="yes" />

 <xsl:param name="GlobalInput" />
 <xsl:param name="GlobalPipelineName" />
 <xsl:param name="GlobalProject" />
 <xsl:param name="GlobalFiles" />

 <xsl:template match="/">
  <wwfiles:Files version="1.0">
   <xsl:for-each select="($GlobalFiles/wwfiles:Files/wwfiles:File[@type = 'engine:wif'])[1]">
    <xsl:variable name="VarStylesPath" select="wwfilesystem:Combine(wwprojext:GetTargetOutputDirectoryPath(), 'preview.css')" />
    <xsl:variable name="VarStyles">
     <css>
      <xsl:call-template name="wwhtml-css">
       <xsl:with-param name="ParamDocument" select="document(@path)" />
      </xsl:call-template>
     </css>
    </xsl:variable>
    <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarStyles), $VarStylesPath, 'utf-8', 'text')" />

    <wwfiles:File path="{$VarStylesPath}" displayname="" type="preview:css" checksum="{wwfilesystem:GetChecksum($VarStylesPath)}" projectchecksum="" groupID="{@groupID}" documentID="{@documentID}" actionchecksum="" category="" use="" deploy="">
     <wwfiles:Depends path="{@path}" checksum="{wwfilesystem:GetChecksum(@path)}" groupID="{@groupID}" documentID="{@documentID}" />
    </wwfiles:File>
   </xsl:for-each>
  </wwfiles:Files>
 </xsl:template>

</xsl:stylesheet>
