<?xml version="1.0" encoding="UTF-8"?>
<!--
  report-links.xsl: stage of the Report-Links pipeline (task group "reports"). For each WIF document
  the engine hands in, writes a report (urn:SyveTia-Reports-Schema) listing the document's links
  (wwdoc:TextRun/wwdoc:Link/@url, see pages.xsl for the WIF layout) to
  <reports>/<group>/<document>.xml, and returns it as a wwfiles:Files document (category report).
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:msxsl="urn:schemas-microsoft-com:xslt"
                xmlns:wwdoc="urn:SyveTia-Document-Schema"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwrprt="urn:SyveTia-Reports-Schema"
                xmlns:wwexsldoc="urn:SyveTia-XSLT-Extension-Document"
                xmlns:wwprojext="urn:SyveTia-XSLT-Extension-Project"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="msxsl wwdoc wwrprt wwexsldoc wwprojext wwfilesystem">

 <xsl:output method="xml" encoding="UTF-8" indent="yes" />

 <xsl:param name="GlobalInput" />
 <xsl:param name="GlobalPipelineName" />
 <xsl:param name="GlobalProject" />
 <xsl:param name="GlobalFiles" />

 <xsl:variable name="GlobalReportsDirectoryPath" select="wwprojext:GetTargetReportsDirectoryPath()" />

 <xsl:template match="/">
  <wwfiles:Files version="1.0">
   <xsl:for-each select="$GlobalInput/wwfiles:Files/wwfiles:File[@type = 'engine:wif']">
    <xsl:variable name="VarWifPath" select="@path" />
    <xsl:variable name="VarGroupID" select="@groupID" />
    <xsl:variable name="VarDocumentID" select="@documentID" />
    <xsl:variable name="VarDocumentPath" select="wwprojext:GetDocumentPath($VarDocumentID)" />
    <xsl:variable name="VarName" select="wwfilesystem:MakeValidFileName(wwfilesystem:GetFileNameWithoutExtension($VarWifPath))" />
    <xsl:variable name="VarReportPath" select="wwfilesystem:Combine($GlobalReportsDirectoryPath, wwfilesystem:MakeValidFileName(wwprojext:GetGroupName($VarGroupID)), concat($VarName, '.xml'))" />

    <xsl:variable name="VarReport">
     <wwrprt:Report version="1.0">
      <xsl:for-each select="document($VarWifPath)//wwdoc:TextRun/wwdoc:Link[string-length(@url) &gt; 0]">
       <wwrprt:Entry type="link" severity="Info">
        <wwrprt:Description><xsl:value-of select="@url" /></wwrprt:Description>
        <wwrprt:Navigation context="source">
         <wwrprt:Link protocol="file">
          <wwrprt:Data key="Path" value="{$VarDocumentPath}" />
         </wwrprt:Link>
        </wwrprt:Navigation>
       </wwrprt:Entry>
      </xsl:for-each>
     </wwrprt:Report>
    </xsl:variable>
    <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarReport), $VarReportPath, 'utf-8', 'xml')" />

    <wwfiles:File path="{$VarReportPath}" displayname="Links" type="report" checksum="{wwfilesystem:GetChecksum($VarReportPath)}" projectchecksum="" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" actionchecksum="" category="report" use="external" deploy="false">
     <wwfiles:Depends path="{$VarWifPath}" checksum="{wwfilesystem:GetChecksum($VarWifPath)}" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" />
    </wwfiles:File>
   </xsl:for-each>
  </wwfiles:Files>
 </xsl:template>

</xsl:stylesheet>
