<?xml version="1.0" encoding="UTF-8"?>
<!--
  wiki.xsl: stage of the Wiki pipeline. Writes what the format's wiki deployer
  (deployment-action-uri, SyveTia.Deploy.MoinMoin.exe) uploads, under <output>/wiki/:
   <group>/<document>.txt   each WIF document the engine hands in, as MoinMoin wiki text
                            (headings, paragraphs, links, line breaks, notes, tables, pictures
                            as attachments; see pages.xsl for the WIF layout)
   deploy.xml               the deploy manifest (urn:SyveTia-Wiki-MoinMoin-Deployment-Schema):
                            a heading page per group (a Page without source), then a page
                            <group>/<document> per document with its pictures as Attachments
  The manifest is listed with type "wiki", the format's deployment-info-type, by which the deployer
  finds it in files.info. Nothing here is marked for folder or bucket deployment.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:msxsl="urn:schemas-microsoft-com:xslt"
                xmlns:wwdoc="urn:SyveTia-Document-Schema"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwproject="urn:SyveTia-Publish-Project"
                xmlns:wwdeploy="urn:SyveTia-Wiki-MoinMoin-Deployment-Schema"
                xmlns:wwexsldoc="urn:SyveTia-XSLT-Extension-Document"
                xmlns:wwprojext="urn:SyveTia-XSLT-Extension-Project"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="msxsl wwdoc wwproject wwdeploy wwexsldoc wwprojext wwfilesystem">

 <xsl:output method="xml" encoding="UTF-8" indent="yes" />

 <xsl:param name="GlobalInput" />
 <xsl:param name="GlobalPipelineName" />
 <xsl:param name="GlobalProject" />
 <xsl:param name="GlobalFiles" />

 <xsl:variable name="GlobalWikiDirectoryPath" select="wwfilesystem:Combine(wwprojext:GetTargetOutputDirectoryPath(), 'wiki')" />
 <xsl:variable name="GlobalManifestPath" select="wwfilesystem:Combine($GlobalWikiDirectoryPath, 'deploy.xml')" />

 <xsl:key name="wwmoin-paragraph-style" match="wwdoc:ParagraphStyle" use="@name" />

 <xsl:template match="/">
  <xsl:variable name="VarFiles">
   <xsl:for-each select="$GlobalInput/wwfiles:Files/wwfiles:File[@type = 'engine:wif']">
    <xsl:variable name="VarWifPath" select="@path" />
    <xsl:variable name="VarGroupID" select="@groupID" />
    <xsl:variable name="VarDocumentID" select="@documentID" />
    <xsl:variable name="VarName" select="wwfilesystem:MakeValidFileName(wwfilesystem:GetFileNameWithoutExtension($VarWifPath))" />
    <xsl:variable name="VarPagePath" select="wwfilesystem:Combine($GlobalWikiDirectoryPath, wwfilesystem:MakeValidFileName(wwprojext:GetGroupName($VarGroupID)), concat($VarName, '.txt'))" />

    <xsl:variable name="VarText">
     <wwdeploy:Text>
      <xsl:apply-templates select="document($VarWifPath)/wwdoc:Document/wwdoc:Content/*" mode="wwmoin">
       <xsl:with-param name="ParamName" select="$VarName" />
      </xsl:apply-templates>
     </wwdeploy:Text>
    </xsl:variable>
    <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarText), $VarPagePath, 'utf-8', 'text')" />

    <wwfiles:File path="{$VarPagePath}" displayname="" type="wiki:page" checksum="{wwfilesystem:GetChecksum($VarPagePath)}" projectchecksum="" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" actionchecksum="" category="wiki" use="external" deploy="false">
     <wwfiles:Depends path="{$VarWifPath}" checksum="{wwfilesystem:GetChecksum($VarWifPath)}" groupID="{$VarGroupID}" documentID="{$VarDocumentID}" />
    </wwfiles:File>
   </xsl:for-each>
  </xsl:variable>

  <!-- The deploy manifest -->
  <xsl:variable name="VarManifest">
   <wwdeploy:Deploy>
    <xsl:for-each select="$GlobalProject/wwproject:Project/wwproject:Groups//wwproject:Group">
     <xsl:variable name="VarGroupName" select="@Name" />
     <wwdeploy:Page name="{$VarGroupName}" />
     <xsl:for-each select="$GlobalInput/wwfiles:Files/wwfiles:File[@type = 'engine:wif'][@groupID = current()/@GroupID]">
      <xsl:variable name="VarName" select="wwfilesystem:MakeValidFileName(wwfilesystem:GetFileNameWithoutExtension(@path))" />
      <xsl:variable name="VarDocumentID" select="@documentID" />
      <wwdeploy:Page name="{$VarGroupName}/{$VarName}" source="{msxsl:node-set($VarFiles)/wwfiles:File[@documentID = $VarDocumentID]/@path}">
       <xsl:for-each select="document(@path)//wwdoc:Frame[wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']]">
        <xsl:variable name="VarSourcePath" select="wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']/@value" />
        <wwdeploy:Attachment source="{$VarSourcePath}" name="{concat($VarName, '_', @id, wwfilesystem:GetExtension($VarSourcePath))}" />
       </xsl:for-each>
      </wwdeploy:Page>
     </xsl:for-each>
    </xsl:for-each>
   </wwdeploy:Deploy>
  </xsl:variable>
  <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($VarManifest), $GlobalManifestPath, 'utf-8', 'xml')" />

  <wwfiles:Files version="1.0">
   <xsl:copy-of select="msxsl:node-set($VarFiles)/wwfiles:File" />
   <wwfiles:File path="{$GlobalManifestPath}" displayname="" type="wiki" checksum="{wwfilesystem:GetChecksum($GlobalManifestPath)}" projectchecksum="" groupID="" documentID="" actionchecksum="" category="wiki" use="external" deploy="false" />
  </wwfiles:Files>
 </xsl:template>

 <!-- WIF content as MoinMoin wiki text -->

 <xsl:template match="wwdoc:Paragraph" mode="wwmoin">
  <xsl:param name="ParamName" />
  <xsl:variable name="VarLevel" select="(wwdoc:Style/wwdoc:Attribute[@name = 'outline-level']/@value | key('wwmoin-paragraph-style', @stylename)/wwdoc:Style/wwdoc:Attribute[@name = 'outline-level']/@value)[1]" />
  <xsl:variable name="VarText">
   <xsl:apply-templates select="wwdoc:TextRun" mode="wwmoin">
    <xsl:with-param name="ParamName" select="$ParamName" />
   </xsl:apply-templates>
  </xsl:variable>
  <xsl:choose>
   <xsl:when test="$VarLevel &gt;= 1 and $VarLevel &lt;= 5 and string-length(normalize-space($VarText)) &gt; 0">
    <xsl:variable name="VarMarks" select="substring('=====', 1, $VarLevel)" />
    <xsl:value-of select="concat($VarMarks, ' ', normalize-space($VarText), ' ', $VarMarks, '&#10;&#10;')" />
   </xsl:when>
   <xsl:when test="ancestor::wwdoc:TableCell or ancestor::wwdoc:Note">
    <xsl:value-of select="concat($VarText, ' ')" />
   </xsl:when>
   <xsl:otherwise>
    <xsl:value-of select="concat($VarText, '&#10;&#10;')" />
   </xsl:otherwise>
  </xsl:choose>
 </xsl:template>

 <xsl:template match="wwdoc:TextRun" mode="wwmoin">
  <xsl:param name="ParamName" />
  <xsl:variable name="VarContent">
   <xsl:apply-templates select="wwdoc:Text | wwdoc:LineBreak | wwdoc:Note | wwdoc:Frame | wwdoc:TextRun" mode="wwmoin">
    <xsl:with-param name="ParamName" select="$ParamName" />
   </xsl:apply-templates>
  </xsl:variable>
  <xsl:choose>
   <xsl:when test="string-length(wwdoc:Link/@url) &gt; 0">
    <xsl:value-of select="concat('[[', wwdoc:Link/@url, '|', $VarContent, ']]')" />
   </xsl:when>
   <xsl:otherwise>
    <xsl:value-of select="$VarContent" />
   </xsl:otherwise>
  </xsl:choose>
 </xsl:template>

 <xsl:template match="wwdoc:Text" mode="wwmoin">
  <xsl:value-of select="@value" />
 </xsl:template>

 <xsl:template match="wwdoc:LineBreak" mode="wwmoin">
  <xsl:text>&lt;&lt;BR&gt;&gt;</xsl:text>
 </xsl:template>

 <xsl:template match="wwdoc:Note" mode="wwmoin">
  <xsl:param name="ParamName" />
  <xsl:text> [</xsl:text>
  <xsl:apply-templates select="wwdoc:Paragraph" mode="wwmoin">
   <xsl:with-param name="ParamName" select="$ParamName" />
  </xsl:apply-templates>
  <xsl:text>]</xsl:text>
 </xsl:template>

 <!-- A picture is attached to the page under the name the manifest gives it. -->
 <xsl:template match="wwdoc:Frame" mode="wwmoin">
  <xsl:param name="ParamName" />
  <xsl:variable name="VarSourcePath" select="wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']/@value" />
  <xsl:if test="string-length($VarSourcePath) &gt; 0">
   <xsl:value-of select="concat('{{attachment:', $ParamName, '_', @id, wwfilesystem:GetExtension($VarSourcePath), '}}')" />
  </xsl:if>
 </xsl:template>

 <xsl:template match="wwdoc:Table" mode="wwmoin">
  <xsl:param name="ParamName" />
  <xsl:for-each select="*/wwdoc:TableRow">
   <xsl:for-each select="wwdoc:TableCell">
    <xsl:text>||</xsl:text>
    <xsl:apply-templates select="wwdoc:Paragraph" mode="wwmoin">
     <xsl:with-param name="ParamName" select="$ParamName" />
    </xsl:apply-templates>
   </xsl:for-each>
   <xsl:text>||&#10;</xsl:text>
  </xsl:for-each>
  <xsl:text>&#10;</xsl:text>
 </xsl:template>

 <xsl:template match="*" mode="wwmoin" />

</xsl:stylesheet>
